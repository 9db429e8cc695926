/*
 * Publish/subscribe contract where handlers are registered, and messages dispatched, by message
 * type.
 */
using System;

namespace CalsaLix.Common.Services
{
    public interface IMessenger
    {
        void Register<TMessage>(Action<TMessage> handler);

        void Send<TMessage>(TMessage message);
    }
}
