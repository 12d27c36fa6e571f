/*
 * Wraps any managed object in a Java.Lang.Object so it can go where Java objects are required.
 */
using Java.Lang;

namespace Android.Framework.Core.Application
{
    public class JavaInstance : Object
    {
        public object Instance { get; }

        public JavaInstance(object instance)
        {
            Instance = instance;
        }

        public static JavaInstance Create(object instance)
        {
            return new JavaInstance(instance);
        }
    }
}
