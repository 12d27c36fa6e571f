/*
 * Defines the exception thrown for navigation errors. The internal static factories build its
 * message from the types, device name or key involved, so each failure case gets the same wording
 * wherever it is thrown.
 */
using System;

namespace Android.Framework.Core.Exception
{
    public class AppNavigationException : System.Exception
    {
        public AppNavigationException(String message)
            :base(message)
        { }

        internal static AppNavigationException InvalidSubclass(Type first, Type second) => new AppNavigationException(first.FullName + " is not a subclass of " + second.FullName);

        /// <summary>
        /// The device string is inserted as given, after the activity type's full name.
        /// </summary>
        internal static AppNavigationException ActivityNotAvailableForSpecificDevice(Type type, String device) => new AppNavigationException("There is no activity available in " + type.FullName + " for device " + device);

        internal static AppNavigationException ItemHasBeenUsed(String name) => new AppNavigationException(name + " has been used");

        internal static AppNavigationException ReservedKeywordUsed(String key) => new AppNavigationException(key + " is a reserved keyword, please do use another keyword");
    }
}
