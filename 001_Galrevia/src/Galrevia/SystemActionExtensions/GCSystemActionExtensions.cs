/*
 * Each Execute overload invokes an Action of zero to four arguments only when the action is
 * non-null, so callers can fire an optional callback without writing their own null check.
 * Arguments are passed straight through. A multicast delegate runs all of its handlers in order,
 * and an exception from a handler reaches the caller.
 */
using System;

namespace Galrevia.SystemActionExtensions 
{
    public static class GCSystemActionExtensions
    {
        public static void Execute(this Action action)
        {
            // The action arrives as a parameter, so a field being unsubscribed between this check
            // and the call does not affect the reference checked here.
            if (action != null)
                action();
        }

        public static void Execute<T>(this Action<T> action,
            T obj)
        {
            if (action != null)
                action(obj);
        }

        public static void Execute<T1, T2>(this Action<T1, T2> action,
            T1 obj,
            T2 obj2)
        {
            if (action != null)
                action(obj, obj2);
        }

        public static void Execute<T1, T2, T3>(this Action<T1, T2, T3> action,
            T1 obj,
            T2 obj2,
            T3 obj3)
        {
            if (action != null)
                action(obj, obj2, obj3);
        }

        public static void Execute<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action,
            T1 obj,
            T2 obj2,
            T3 obj3,
            T4 obj4)
        {
            if (action != null)
                action(obj, obj2, obj3, obj4);
        }
    }
}
