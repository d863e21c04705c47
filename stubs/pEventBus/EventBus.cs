// Stand-in for the pEventBus library: receivers registered by each IEventReceiver<T> they implement,
// events raised to the receivers of their type in the order they registered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace pEventBus
{
    public interface IEventReceiver<in T>
    {
        void OnEvent(T e);
    }

    public static class EventBus
    {
        private static readonly List<Action> clears = new();

        public static void Register(object receiver) => Each(receiver, "Add");
        public static void UnRegister(object receiver) => Each(receiver, "Remove");

        private static void Each(object receiver, string method)
        {
            foreach (var type in receiver.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEventReceiver<>)))
            {
                typeof(EventBus<>).MakeGenericType(type.GetGenericArguments())
                    .GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .Invoke(null, new[] { receiver });
            }
        }

        internal static void OnClear(Action clear) => clears.Add(clear);
        internal static void Clear() => clears.ForEach(clear => clear());
    }

    public static class EventBus<T>
    {
        private static readonly List<IEventReceiver<T>> receivers = new();

        static EventBus() => EventBus.OnClear(receivers.Clear);

        private static void Add(object receiver)
        {
            if (!receivers.Contains(receiver)) receivers.Add((IEventReceiver<T>)receiver);
        }

        private static void Remove(object receiver) => receivers.Remove((IEventReceiver<T>)receiver);

        public static void Raise(T e)
        {
            foreach (var receiver in receivers.ToArray()) receiver.OnEvent(e);
        }
    }
}
