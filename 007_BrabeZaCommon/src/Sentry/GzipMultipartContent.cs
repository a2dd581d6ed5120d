/*
 * Sends multipart form data gzip-compressed, marking the content encoding and leaving the length
 * unknown.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrabeZa.Common.Sentry
{
	/// <summary>
	/// Compresses multipart/form-data requests with gzip encoding.
	/// </summary>
	public class GzipMultipartContent : MultipartFormDataContent
	{
		public GzipMultipartContent()
		{
			Headers.ContentEncoding.Add("gzip");
		}

		protected override async Task SerializeToStreamAsync(Stream outStream, TransportContext context)
		{
			// leaveOpen is true, so disposing the gzip stream writes its footer but leaves the
			// caller's stream open.
			using (var gzipStream = new GZipStream(outStream, CompressionMode.Compress, true))
			{
				await base.SerializeToStreamAsync(gzipStream, context);
			}
		}

		protected override bool TryComputeLength(out long length)
		{
			// The compressed size exists only after writing, so no length is offered.
			length = -1;
			return false;
		}
	}
}
