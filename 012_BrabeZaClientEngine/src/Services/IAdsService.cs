/*
 * Contract for pulling the current message list and subscribing to batches of newly arrived
 * messages.
 */
using System;
using System.Collections.Generic;
using BrabeZa.Client.Engine.Entities;

namespace BrabeZa.Client.Engine.Services
{
    public interface IAdsService
    {
        IList<IMessage> GetMessages();

        /// <summary>
        /// Subscribers receive each new batch as a single list.
        /// </summary>
        event Action<IList<IMessage>> NewMessagesArrived;
    }
}
