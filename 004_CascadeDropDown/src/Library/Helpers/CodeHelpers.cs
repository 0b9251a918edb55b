/*
 * Extension helpers that run a list of actions on an object only when a condition holds.
 */
using System;

namespace CascadeDropDown.Library.Helpers
{
    public static class CodeHelpers
    {
        public static void DoIf<T>(this T instance, bool ensure, params Action<T>[] actionList)
            where T : class
        {
            // The condition is fixed before the call; when it is false, no action runs.
            if (ensure)
                foreach (var action in actionList)
                    action(instance);
        }


        public static void DoIf<T>(this T instance, Func<T, bool> ensure, params Action<T>[] actionList)
            where T : class
        {
            // The predicate is evaluated once, against the instance itself, before any action
            // runs.
            if (ensure(instance))
                foreach (var action in actionList)
                    action(instance);
        }
    }
}
