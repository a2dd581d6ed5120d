/*
 * Exposes the client adapter's in-app messages as gRPC messages, both on demand through Messages
 * and as pushed updates through MessagesChanged. The constructor subscribes to the adapter's
 * change event for the service's lifetime. Each adapter message is copied field by field, null
 * entries are dropped, and null fields become empty strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;
using Xc;

namespace BrabeZa.AppService.Implementation.Services;

public class InAppMessagesService : IInAppMessagesService
{
    private readonly ILogger<InAppMessagesService> _logger;
    private readonly IWindowsClientAdapter _clientAdapter;
    public event Action<IEnumerable<Grpc.InAppMessage>> MessagesChanged;
    /// <summary>
    /// Recomputed on every read. The Select/Where chain is lazy, so the conversion runs when the
    /// caller enumerates the result.
    /// </summary>
    public IEnumerable<Grpc.InAppMessage> Messages => GetInAppMessages();

    public InAppMessagesService(ILogger<InAppMessagesService> logger, IXcClientManager xcClientManager)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _clientAdapter = xcClientManager.GetClient();
        _clientAdapter.InAppMessagesChanged += OnInAppMessagesChanged;
    }

    private void OnInAppMessagesChanged(List<IInAppMessage> messages)
    {
        _logger.LogDebug("In-app messages changed");
        // The pushed sequence is lazy as well and is converted each time a subscriber enumerates
        // it.
        MessagesChanged?.Invoke(messages.Select(GetInAppMessage).Where(x => x != null));
    }

    private IEnumerable<Grpc.InAppMessage> GetInAppMessages()
    {
        // Users who are not logged in get an empty sequence, even if the adapter holds messages.
        if (_clientAdapter.ActivationState() != ActivationState.Logged_In)
        {
            return Enumerable.Empty<Grpc.InAppMessage>();
        }

        var messages = _clientAdapter.InAppMessages;

        var grpcMessages = messages?.Select(GetInAppMessage).Where(x => x != null);

        return grpcMessages ?? Enumerable.Empty<Grpc.InAppMessage>();
    }

    private Grpc.InAppMessage GetInAppMessage(IInAppMessage message)
    {
        if (message == null) return null;

        return new Grpc.InAppMessage()
               {
                   Id = message.Id ?? string.Empty,
                   Message = message.Message ?? string.Empty,
                   ButtonText = message.ButtonText ?? string.Empty,
                   ButtonUrl = message.ButtonUrl ?? string.Empty
               };
    }
}
