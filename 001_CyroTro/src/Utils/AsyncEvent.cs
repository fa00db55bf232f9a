/*
 * Holds async handlers in a set and raises them one after another. The + and - operators wrap Add
 * and Remove, so the event can be used with += and -=. Adding the same delegate twice keeps a
 * single copy.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyroTro.Utils
{
    public class AsyncEvent : AsyncEvent<EventArgs>
    {
        public AsyncEvent()
            : base()
        {
        }
    }

    public class AsyncEvent<T>
        where T : EventArgs
    {
        readonly HashSet<AsyncEventHandler<T>> _handlers;

        public AsyncEvent()
        {
            _handlers = new HashSet<AsyncEventHandler<T>>();
        }

        public void Add(AsyncEventHandler<T> handler)
        {
            _handlers.Add(handler);
        }

        public void Remove(AsyncEventHandler<T> handler)
        {
            _handlers.Remove(handler);
        }

        public async Task InvokeAsync(object sender, T args)
        {
            // Each handler is awaited before the next starts, and an exception from one stops the
            // rest. HashSet gives no fixed order.
            foreach (var handler in _handlers)
                await handler(sender, args);
        }

        public static AsyncEvent<T> operator +(AsyncEvent<T> left, AsyncEventHandler<T> right)
        {
            // A null event is created here, so += works on an unassigned field.
            var @event = left ?? new AsyncEvent<T>();
            @event.Add(right);
            return @event;
        }

        public static AsyncEvent<T> operator -(AsyncEvent<T> left,  AsyncEventHandler<T> right)
        {
            left.Remove(right);
            return left;
        }
    }
}
