/*
 * Keeps handlers in a lookup keyed by the type argument TMessage. Send runs every handler
 * registered for that exact type.
 */
using System;
using System.ComponentModel.Composition;

namespace CalsaLix.Common.Services
{
    [Export(typeof(IMessenger))]
    public class Messenger : IMessenger
    {
        public Messenger()
        {
            _registry = new MutableLookup<Type, Delegate>();
        }

        public void Register<TMessage>(Action<TMessage> handler)
        {
            Guard.ArgumentNull(handler, "handler");
            _registry.Add(typeof(TMessage), handler);
        }

        public void Send<TMessage>(TMessage message)
        {
            // Null messages throw; for a value-type TMessage this check never fires.
            Guard.ArgumentNull(message, "message");

            // Dispatch uses the compile-time TMessage, not message.GetType(). A message sent as a
            // base type reaches only the handlers registered for that base type.
            if (_registry.Contains(typeof(TMessage)))
            {
                foreach (Delegate handler in _registry[typeof(TMessage)])
                {
                    try
                    {
                        // DynamicInvoke wraps a handler's exception. Each one is caught and
                        // written to the console, so the remaining handlers still run.
                        handler.DynamicInvoke(message);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("This should be logged!");
                        Console.WriteLine(ex);
                    }
                }
            }
        }

        private MutableLookup<Type, Delegate> _registry;
    }
}
