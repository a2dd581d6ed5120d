/*
 * Exposes the client adapter's in-app messages as gRPC InAppMessage objects. They can be read on
 * demand through Messages, or pushed through MessagesChanged when the adapter raises
 * InAppMessagesChanged. Both paths convert each item with GetInAppMessage and drop any null
 * results. The constructor subscribes to the adapter returned by GetClient, so that adapter is in
 * use from construction onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using BrabeZa.AppService.Implementation.SharedLibrary;
using Microsoft.Extensions.Logging;
using Xc;
using InAppMessage = BrabeZa.AppService.Grpc.InAppMessage;

namespace BrabeZa.AppService.Implementation.Services
{
    public class InAppMessagesService : IInAppMessagesService
    {
        private readonly ILogger<InAppMessagesService> _logger;
        private readonly IWindowsClientAdapter _clientAdapter;

        public InAppMessagesService(ILogger<InAppMessagesService> logger, IXcClientManager xcClientManager)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            _clientAdapter = xcClientManager.GetClient();
            _clientAdapter.InAppMessagesChanged += OnInAppMessagesChanged;
        }

        public IEnumerable<InAppMessage> Messages
        {
            get
            {
                // Gives an empty sequence unless the activation state is Activated. A null message
                // list from the adapter also ends as empty through the ?? fallback.
                return _clientAdapter.ActivationState() != ActivationState.Activated
                    ? Enumerable.Empty<InAppMessage>()
                    : _clientAdapter.InAppMessages?.Select(GetInAppMessage)?.Where(x => x != null)
                      ?? Enumerable.Empty<InAppMessage>();
            }
        }

        private void OnInAppMessagesChanged(List<IInAppMessage> messages)
        {
            _logger.LogDebug("In-app messages changed");

            // The Select and Where are lazy, so the conversion runs each time a subscriber
            // enumerates the sequence.
            MessagesChanged?.Invoke(messages.Select(GetInAppMessage).Where(x => x != null));
        }

        /// <summary>
        /// A null message maps to null, which both callers filter out. Each null string field
        /// becomes an empty string, because protobuf-generated string setters reject null.
        /// </summary>
        private InAppMessage GetInAppMessage(IInAppMessage message)
        {
            if (message == null)
            {
                return null;
            }

            return new InAppMessage
            {
                Id = message.Id ?? string.Empty,
                Message = message.Message ?? string.Empty,
                ButtonText = message.ButtonText ?? string.Empty,
                ButtonUrl = message.ButtonUrl ?? string.Empty,
                IsBrazeMessage = false,
            };
        }

        public event Action<IEnumerable<InAppMessage>> MessagesChanged;
    }
}
