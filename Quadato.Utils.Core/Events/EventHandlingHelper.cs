/*
 * Raises events by invoking the passed delegate only when it is not null, so callers need no null
 * check of their own; with no subscribers, the void overloads do nothing and the returning
 * overload yields default(T).
 */
using System;

namespace Quadato.Utils.Core.Events
{
    public static class EventHandlingHelper
    {
        public static void RaiseEvent(EventHandler eventHandler, object sender, EventArgs eventArgs)
        {
            EventHandler handler = eventHandler;
            if (handler != null)
            {
                handler(sender, eventArgs);
            }
        }

        public static void RaiseEvent<T>(EventHandler<T> eventHandler, object sender, T eventArgs) where T : EventArgs
        {
            EventHandler<T> handler = eventHandler;
            if (handler != null)
            {
                handler(sender, eventArgs);
            }
        }

        public static T RaiseEvent<T, K>(ReturnValueEventHandler<T, K> eventHandler, object sender, K eventArgs)
            where K : EventArgs
        {
            ReturnValueEventHandler<T, K> handler = eventHandler;
            if (handler != null)
            {
                // For a multicast delegate, every handler runs in order, but only the value
                // returned by the last one comes back to the caller.
                return handler(sender, eventArgs);
            }
            else
            {
                return default(T);
            }
        }
    }

    public class ValuePair<T, K>
    {
        public T ValueA { get; set; }
        public K ValueB { get; set; }

        public ValuePair(T valueA, K valueB)
        {
            ValueA = valueA;
            ValueB = valueB;
        }
    }
}
