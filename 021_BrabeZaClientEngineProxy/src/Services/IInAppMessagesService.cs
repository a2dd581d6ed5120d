using System;
using System.Collections.Generic;
using BrabeZa.Client.Engine.Entities;

namespace BrabeZa.Client.EngineProxy.Services
{
    public interface IInAppMessagesService
    {
        /// <summary>
        /// Each value pushed is a whole list of messages, not a single message.
        /// </summary>
        IObservable<IList<IMessage>> Messages { get; }
    }
}
