/*
 * Builds the threat manager's block list file from text resources embedded in this assembly.
 * GenerateBlockFileAsync deletes the file at BlackListPath, then ReadBlockedDomains runs one
 * FetchContent task per category and waits for all of them. Each enabled category adds its
 * resource's whole text to a shared ConcurrentBag, and the texts are joined with newlines and
 * written back to the same path. Failures are logged rather than thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.EmbeddedResources;
using BrabeZa.Common.Shared.IO;
using Microsoft.Extensions.Logging;

namespace BrabeZa.Common.Shared.ThreatManager
{
	public class BlockListService : IBlockListService
	{
		private readonly IDiskIOService _diskIoService;
		private readonly IEmbeddedResourceLoader _resourceLoader;
		private readonly IThreatManagerService _threatManagerService;
		private readonly ILogger<BlockListService> _logger;

		/// <summary>
		/// Maps each settings flag name to the embedded resource it enables; ReadBlockedDomains
		/// indexes by these exact keys, so a renamed key would throw KeyNotFoundException there.
		/// </summary>
		private readonly IDictionary<string, string> _blockFileMap = new Dictionary<string, string>
		{
			{ "BlockTrackers", "blocklist_trackers.txt" },
			{ "BlockAds", "blocklist_ads.txt" },
			{ "BlockAdultsSites", "blocklist_adult.txt" },
			{ "BlockMaliciousSites", "blocklist_malicious.txt" }
		};

		public BlockListService(
			IDiskIOService diskIoService,
			IEmbeddedResourceLoader resourceLoader,
			IThreatManagerService threatManagerService,
			ILogger<BlockListService> logger)
		{
			_diskIoService = diskIoService;
			_resourceLoader = resourceLoader;
			_threatManagerService = threatManagerService;
			_logger = logger;
		}

		public async Task GenerateBlockFileAsync(ThreatManagerSettings settings)
		{
			try
			{
				// The old file is removed before reading starts, so if a later step throws, the
				// catch leaves no block list at this path.
				_diskIoService.DeleteFile(_threatManagerService.BlackListPath);
				_logger.LogDebug("Deleting Block List File {@File}", _threatManagerService.BlackListPath);

				var blockedDomains = await ReadBlockedDomains(settings);
				// Each bag entry is one resource's full text, so the join puts a newline between
				// files; ConcurrentBag keeps no fixed order, so category order in the output can
				// vary. With no flags enabled an empty file is written.
				var outputFileContent = string.Join(Environment.NewLine, blockedDomains);
				
				_diskIoService.WriteAllText(_threatManagerService.BlackListPath, outputFileContent);
			}
			catch (Exception e)
			{
				_logger.LogError(e, "Failed to writing the block list file to {@OutputFile}, {@ThreatManagerSettings}", _threatManagerService.BlackListPath.ToString(), settings);
			}
		}
		
		private async Task<ConcurrentBag<string>> ReadBlockedDomains(ThreatManagerSettings settings)
		{
			var contentLines = new ConcurrentBag<string>();
			
			_logger.LogDebug("Generating Block List File for {@ThreatManagerSettings}", settings);

			var readTasks = new[]
			{
				FetchContent(() => settings.BlockTrackers, _blockFileMap["BlockTrackers"], contentLines),
				FetchContent(() => settings.BlockMaliciousSites, _blockFileMap["BlockMaliciousSites"], contentLines),
				FetchContent(() => settings.BlockAds, _blockFileMap["BlockAds"], contentLines),
				FetchContent(() => settings.BlockAdultsSites, _blockFileMap["BlockAdultsSites"], contentLines)
			};

			await Task.WhenAll(readTasks);
			
			return contentLines;
		}

		private async Task FetchContent(Func<bool> readCondition, string resourceName, ConcurrentBag<string> lines)
		{
			// A disabled category returns a completed task without loading its resource.
			if (!readCondition.Invoke())
			{
				return;
			}
			
			try
			{
				_logger.LogDebug("Reading Block List content from {@ResourceName}", resourceName);

				var resourcesAssembly = Assembly.GetExecutingAssembly();
				var resourceContent = await _resourceLoader.ReadContentAsync(resourcesAssembly, resourceName);
				
				using (var stringReader = new StringReader(resourceContent))
				{
					lines.Add(stringReader.ReadToEnd());
				}
			}
			catch (Exception e)
			{
				// A resource that fails to load is logged and skipped, so the other categories
				// still reach the file.
				_logger.LogError(e, "Error reading the content from {@ResourceFile}", resourceName);
			}
		}
	}
}
