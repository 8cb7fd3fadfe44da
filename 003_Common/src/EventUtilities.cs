namespace Common
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Class containing helper functions for performing operations on events
    /// </summary>
    public static class EventUtilities
    {
        /// <summary>
        /// Is check helper to see if about to register interface methods are valid
        /// </summary>
        /// <param name="eventName">The event name to check for.</param>
        /// <param name="eventOwner">The owner object that hosts the event.</param>
        /// <param name="subscriber">The subscriber interface that wants to register.</param>
        /// <returns>Returns a boolean which indicates whether this is a valid registration</returns>
        public static bool IsSubscriber(string eventName, object eventOwner, object subscriber)
        {
            // Stays false when the event exists but has no subscribers, since the invocation list
            // is then null.
            bool isSubscriber = false;
            // Throws InvalidOperationException when no delegate-typed field of that name exists,
            // so an unknown event name is an error here, not a false result.
            Delegate[] methods = GetInvocationList(eventName, eventOwner);

            if (methods != null)
            {
                foreach (Delegate method in methods)
                {
                    // Compares by reference to the delegate target, so only instance methods of
                    // this exact object match; static handlers have a null target and are never
                    // counted.
                    if (method.Target == subscriber)
                    {
                        // Keeps looping after a match; the result is the same whether the
                        // subscriber registered once or several times.
                        isSubscriber = true;
                    }
                }
            }

            return isSubscriber;
        }

        /// <summary>
        /// This function gets the event delegates.
        /// It throws exception if it fails.
        /// </summary>
        /// <param name="eventName">The event name the request to run the invocation list on.</param>
        /// <param name="obj">The event owner object which has the event.</param>
        /// <returns>An array of delegates consisting of objects which are registered to that event name.</returns>
        public static Delegate[] GetInvocationList(string eventName, object obj)
        {
            bool succeed;
            // A null result with success true means the event exists but nobody is subscribed;
            // callers must handle a null array.
            Delegate[] methodsToRun = TryGetInvocationList(eventName, obj, out succeed);

            if (succeed)
            {
                return methodsToRun;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// This method tries to get the event listerns for the given event object.
        /// This also uses reflection to get all the methods that has been registered to the event.
        /// It requires event name and event owner to operate.
        /// </summary>
        /// <param name="eventName">The event name the request to run the invocation list on.</param>
        /// <param name="obj">The event owner which has the specified event.</param>
        /// <param name="success">Have we managed to get the invocation method.</param>
        /// <returns>An array of delagates consisting of objects which are registered to that event name.</returns>
        private static Delegate[] TryGetInvocationList(string eventName, object obj, out bool success)
        {
            // Set before the argument checks so the out value is defined on every return path.
            success = false;

            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (eventName == null)
            {
                throw new ArgumentNullException("eventName");
            }

            // Only works for field-like events, whose backing field has the same name as the
            // event; events with custom add and remove accessors have no such field and yield
            // failure.
            FieldInfo field = GetField(eventName, obj.GetType());
            if (field == null)
            {
                // we failed to get the definition
                return null;
            }

            // at this point of time we have got the field
            // with this we can know if there are any registrations
            success = true;

            // The field holds null when there are no subscribers, so the cast result is checked
            // before use.
            MulticastDelegate multiDelegate = field.GetValue(obj) as MulticastDelegate;

            if (multiDelegate == null)
            {
                return null;
            }

            return multiDelegate.GetInvocationList();
        }

        /// <summary>
        /// This clears all the delegates from that event.
        /// This is useful when the owner of the object is disposed and all the clean up
        /// operations are donoe. We can probably call this method to remove 
        /// all the references.
        /// </summary>
        /// <param name="eventName">The event name the request to run the invocation list on.</param>
        /// <param name="obj">The event owner which has the specified event.</param>
        /// <returns>A bool indicating whether this succeeded or failed.</returns>
        private static bool ClearInvocationList(string eventName, object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (eventName == null)
            {
                throw new ArgumentNullException("eventName");
            }

            // The same lookup rule as the read path applies: only a field-backed event of this
            // exact name can be cleared.
            FieldInfo field = GetField(eventName, obj.GetType());
            if (field == null)
            {
                // we failed to get the definition
                return false;
            }

            // at this point of time we have got the field
            // with this we can know if there are any registrations
            field.SetValue(obj, null);
            return true;
        }

        /// <summary>
        /// Identifies the event field from the type
        /// By identifying we need to remove all the cruft in the name so that
        /// we can get real event name from the intellisense as well as things 
        /// are coded.
        /// </summary>
        /// <param name="eventName">The event name the request to run the invocation list on.</param>
        /// <param name="type">The type of the object that has the field.</param>
        /// <returns>A field information that identifies which field the event is associated with.</returns>
        private static FieldInfo GetField(string eventName, Type type)
        {
            // Type.GetField does not return private fields declared on base types, even with
            // FlattenHierarchy, so an event declared privately in a base class is not found from a
            // derived type.
            FieldInfo field = type.GetField(
                eventName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

            if (field == null)
            {
                return null;
            }

            // Checked separately because IsSubclassOf returns false when the type equals
            // MulticastDelegate itself.
            if (field.FieldType == typeof(MulticastDelegate))
            {
                return field;
            }

            // Concrete event delegate types derive from MulticastDelegate, so this accepts any
            // ordinary event field and rejects same-named non-delegate fields.
            if (field.FieldType.IsSubclassOf(typeof(MulticastDelegate)))
            {
                return field;
            }

            return null;
        }
    }
}
