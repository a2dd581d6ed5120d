/*
 * Current in-app messages plus an event carrying a new message collection.
 */
using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface IInAppMessagesService
    {
        event Action<IEnumerable<InAppMessage>> MessagesChanged;

        IEnumerable<InAppMessage> Messages { get; }
    }
}
