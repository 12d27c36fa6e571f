using Android.App;
using Android.Framework.Core.Application;
using Android.Framework.Core.UIKit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Android.Framework.Core.Extension
{
    /// <summary>
    /// Extension helpers shared by controllers and activities; the internal region holds the delay,
    /// tree-walk and reflection helpers the framework relies on.
    /// </summary>
    public static class AndroidUtilities
    {
        /// <summary>
        /// Checks a type if it is a sub type of AppController
        /// </summary>
        /// <param name="type">This type</param>
        /// <returns></returns>
        public static Boolean IsAppController(this Type type)
        {
            // Includes AppController itself, since IsSubclassOf returns false for the type itself.
            return (type.IsSubclassOf(typeof(AppController)) || type == typeof(AppController));
        }

        /// <summary>
        /// Checks a type if it is also IUIActivity
        /// </summary>
        /// <param name="type">This type</param>
        /// <returns></returns>
        public static Boolean IsIUIActivity(this Type type)
        {
            // Both must hold: an IUIActivity that is not an Activity subclass is rejected.
            return type.IsSubclassOf(typeof(Activity)) &&
                type.GetInterfaces().Contains(typeof(IUIActivity));
        }

        /// <summary>
        /// Returns the top activity which doesn't have a parent
        /// </summary>
        /// <param name="activity">Current activity</param>
        /// <returns></returns>
        public static UIActivity TopParentActivity(this UIActivity activity)
        {
            // Walks up through ParentActivity, starting with this activity, and keeps the last one
            // that has a context; returns null if none has one.
            return activity.AllHierarchical(x => x.ParentActivity, x => x != null)
                .LastOrDefault(x => x.HasContext);
        }

        /// <summary>
        /// Gets presented activity of the root
        /// </summary>
        /// <param name="root">Root activity</param>
        /// <returns>Presented activities</returns>
        public static IEnumerable<Activity> PresentedActivities(this IUIActivity root)
        {
            // The chain starts with the root itself, then follows PresentedActivity until it is
            // null or the activity is not an IUIActivity.
            return ((Activity)root).AllHierarchical(x => (x as IUIActivity)?.PresentedActivity, x => x != null);
        }

        /// <summary>
        /// Gets presented activities and sub activities like in tab app controller
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        public static IEnumerable<Activity> AllPresentedActivities(this IUIActivity root)
        {
            foreach (var item in root.PresentedActivities())
            {
                // A UIActivity is expanded into itself plus its nested container activities; any
                // other activity is returned as is.
                if (item is UIActivity x)
                {
                    foreach (var sub in x.AllActivities())
                    {
                        yield return sub;
                    }
                }
                else
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets the root activity and its sub activities
        /// </summary>
        /// <param name="activity">Root activity</param>
        /// <returns></returns>
        public static IEnumerable<UIActivity> AllActivities(this UIActivity activity)
        {
            yield return activity;
            // Depth-first over container children; a child is yielded even when it is not a
            // container, but only containers are descended into.
            foreach (var sub in activity.Hierarchical(x => ((x as UIContainerActivity)?.Activities), x => x is UIContainerActivity))
            {
                yield return sub;
            }
        }

        /// <summary>
        /// Helper method for getting a value whilst using the main thread
        /// </summary>
        /// <typeparam name="TSource">The type of the returned value</typeparam>
        /// <param name="activity">Current Activity</param>
        /// <param name="action">Action</param>
        /// <returns>The result from method based on said generic type param</returns>
        public static TSource RunOnUiThread<TSource>(this Activity activity, Func<TSource> action)
        {
            // RunOnUiThread posts the call when not already on the UI thread, so a background
            // caller waits here until action has run.
            TSource result = default(TSource);
            using (var done = new System.Threading.ManualResetEventSlim(false))
            {
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        result = action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            return result;
        }

        /// <summary>
        /// Helper method for hindering the soft keyboard from a given activity
        /// </summary>
        /// <param name="activity">Current activity</param>
        public static void HideSoftInputFromWindow(this Activity activity)
        {
            // For an IUIActivity the keyboard is hidden on the activity it exposes, which may
            // differ from the one passed in.
            Activity _activity = activity as IUIActivity == null ? activity : (activity as IUIActivity).Activity;
            var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)_activity.GetSystemService(Android.Content.Context.InputMethodService);
            // With no focused view a throwaway view supplies the token; a detached view has a null
            // token and the call then does nothing.
            inputMethodManager.HideSoftInputFromWindow((_activity.CurrentFocus ?? new Android.Views.View(_activity)).WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
        }

        /// <summary>
        /// Help method for vibrating the device given a duration
        /// </summary>
        /// <param name="context">Current context</param>
        /// <param name="milliseconds">Duration</param>
        public static void Vibrate(this Android.Content.Context context, long milliseconds)
        {
            // VibrationEffect exists from API 26 (O); older devices need the deprecated duration
            // overload.
            if ((Android.OS.Build.VERSION.SdkInt) >= Android.OS.BuildVersionCodes.O)
            {
                (context.GetSystemService(Android.Content.Context.VibratorService) as Android.OS.Vibrator)
                .Vibrate(Android.OS.VibrationEffect.CreateOneShot(milliseconds, Android.OS.VibrationEffect.DefaultAmplitude));
            }
            else
            {
                (context.GetSystemService(Android.Content.Context.VibratorService) as Android.OS.Vibrator)
                .Vibrate(milliseconds);
            }
        }

        /// <summary>
        /// To convert an integer to dp equivalent
        /// </summary>
        /// <example>var value = 15.ToDp()</example>
        /// <param name="dp"></param>
        /// <returns></returns>
        public static int ToDp(this Int32 dp)
        {
            // Converts dp to pixels using the application context density; the cast truncates,
            // e.g. 15 dp at density 2.75 gives 41.25, returned as 41.
            return (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, (float)dp, Android.App.Application.Context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// To expose the display metrics for the device
        /// </summary>
        /// <param name="activity">Current activity</param>
        /// <returns></returns>
        public static Android.Util.DisplayMetrics GetDisplayMetrics(this Activity activity)
        {
            Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics();
            activity.WindowManager.DefaultDisplay.GetMetrics(metrics);
            return metrics;
        }

        /// <summary>
        /// Gets the pixel density of the device
        /// </summary>
        /// <param name="activity">Current activity</param>
        /// <returns></returns>
        public static Single GetDensity(this Activity activity)
        {
            return activity.Resources.DisplayMetrics.Density;
        }

        /// <summary>
        /// To expose the device view port size for the device in DP
        /// </summary>
        /// <param name="activity">Current Activity</param>
        /// <returns><see cref="Android.Util.Size"/></returns>
        public static Android.Util.Size GetDeviceViewPortSize(this Activity activity)
        {
            Android.Util.DisplayMetrics realMetrics = new Android.Util.DisplayMetrics();
            activity.WindowManager.DefaultDisplay.GetRealMetrics(realMetrics);
            // Uses the full physical display, including system bars; e.g. 1080x2400 px at density
            // 2.75 gives 393x873 dp.
            return new Android.Util.Size((int)Math.Round(realMetrics.WidthPixels / realMetrics.Density), (int)Math.Round(realMetrics.HeightPixels / realMetrics.Density));
        }

        /// <summary>
        /// To expose the view port size for the device in DP
        /// </summary>
        /// <param name="activity">Current Activity</param>
        /// <returns><see cref="Android.Util.Size"/></returns>
        public static Android.Util.Size GetViewPortSize(this Activity activity)
        {
            var metrics = activity.Resources.DisplayMetrics;
            // Resource metrics can leave out system decorations, so this may be smaller than
            // GetDeviceViewPortSize.
            return new Android.Util.Size((int)Math.Round(metrics.WidthPixels / metrics.Density), (int)Math.Round(metrics.HeightPixels / metrics.Density));
        }

        /// <summary>
        /// To get android resource based on given resource id using Android.Resource.Attribute
        /// </summary>
        /// <param name="context">Current context</param>
        /// <param name="resource_id">The resource id to get</param>
        /// <returns></returns>
        public static int ComplexToDimensionPixelSizeFromResolveAttribute(this Android.Content.Context context, int resource_id)
        {
            Android.Util.TypedValue tv = new Android.Util.TypedValue();
            // Returns 0 when the theme does not define the attribute.
            if (context.Theme.ResolveAttribute(resource_id, tv, true))
            {
                return Android.Util.TypedValue.ComplexToDimensionPixelSize(tv.Data, context.Resources.DisplayMetrics);
            }
            return 0;
        }

        /// <summary>
        /// To get drawable android resource based on given resource id using Android.Resource.Attribute
        /// </summary>
        /// <param name="id">The resource id to get</param>
        /// <returns></returns>
        public static Android.Graphics.Drawables.Drawable GetDrawableFromAttribute(Int32 id)
        {
            Android.Util.TypedValue typedValue = new Android.Util.TypedValue();
            // The resolve result is ignored; if the attribute is missing, ResourceId stays 0 and
            // GetDrawable fails.
            Android.App.Application.Context.Theme.ResolveAttribute(id, typedValue, true);
            return Android.App.Application.Context.Resources.GetDrawable(typedValue.ResourceId, Android.App.Application.Context.Theme);
        }

        /// <summary>
        /// Convert intent to URIs
        /// </summary>
        /// <param name="intent">This intent to convert</param>
        /// <returns>List of <see cref="Android.Net.Uri"/></returns>
        public static List<Android.Net.Uri> ToUriList(this Android.Content.Intent intent)
        {
            var uris = new List<Android.Net.Uri>();

            // Data wins over ClipData; a multi-item share sends ClipData and no Data.
            if (intent?.Data != null)
            {
                uris.Add(intent.Data);
            }
            else if (intent?.ClipData != null)
            {
                // Items without a URI, such as plain text clips, add null entries to the list.
                uris = Enumerable.Range(0, intent.ClipData.ItemCount)
                    .Select(x => intent.ClipData.GetItemAt(x).Uri)
                    .ToList();
            }

            // Empty when the intent is null or carries neither Data nor ClipData.
            return uris;
        }

        #region .NET - Java Extension

        /// <summary>
        /// Converts Java's object to a .Net object
        /// </summary>
        /// <typeparam name="TSource">The generic type of the expecting value</typeparam>
        /// <param name="value">Value to convert</param>
        /// <returns>Instance of generic type argument value</returns>
        public static TSource ToNetObject<TSource>(this Java.Lang.Object value) => value == null ? default(TSource) : (TSource)((JavaInstance)value).Instance;

        /// <summary>
        /// Converts Java's array to a .Net's array
        /// </summary>
        /// <typeparam name="TSource">The generic type of the expecting value</typeparam>
        /// <param name="value">Values to convert</param>
        /// <returns>IEnumerable of given TSource</returns>
        public static IEnumerable<TSource> ToNetObjectArray<TSource>(this IEnumerable<Java.Lang.Object> value) => value.Select(x => ToNetObject<TSource>(x));

        /// <summary>
        /// Converts javainstance to a .Net object
        /// </summary>
        /// <typeparam name="TSource">The generic type of the expecting value</typeparam>
        /// <param name="value">Value to convert</param>
        /// <returns>Instance of generic type argument value</returns>
        public static TSource ToNetObject<TSource>(this JavaInstance value) => (TSource)value.Instance;

        /// <summary>
        /// Converts a list javainstance to a .Net's array
        /// </summary>
        /// <typeparam name="TSource">The generic type of the expecting value</typeparam>
        /// <param name="value">Values to convert</param>
        /// <returns>IEnumerable of given TSource</returns>
        public static IEnumerable<TSource> ToNetObjectArray<TSource>(this IEnumerable<JavaInstance> value) => value.Select(x => ToNetObject<TSource>(x));

        /// <summary>
        /// to convert value to javainstance
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns><see cref="JavaInstance"/></returns>
        public static JavaInstance ToJavaInstance(this object value) => JavaInstance.Create(value);

        /// <summary>
        /// to convert a colleciton value to javainstance
        /// </summary>
        /// <typeparam name="TSource">Generic type source of the collection</typeparam>
        /// <param name="collection">Collection to convert</param>
        /// <returns>Array of <see cref="JavaInstance"/></returns>
        public static JavaInstance[] ToJavaInstanceArray<TSource>(this IEnumerable<TSource> collection) => collection.Select(x => x.ToJavaInstance()).ToArray();

        #endregion

        #region Permission Extensions

        /// <summary>
        /// For multiple permissions
        /// </summary>
        /// <param name="permissions">Expects multiple permission result after requesting permission</param>
        /// <returns>True if successfull, otherwise not</returns>
        public static bool IsAllPermissionsGranted(this IEnumerable<Android.Content.PM.Permission> permissions) =>
            permissions.Count(x => x == Android.Content.PM.Permission.Granted) == permissions.Count();


        /// <summary>
        /// To check multiple permissions
        /// </summary>
        /// <param name="context">This context</param>
        /// <param name="permissions">The required permission</param>
        /// <returns>The permission state of each given permission</returns>
        public static Android.Content.PM.Permission[] CheckCallingOrSelfPermissions(this Android.Content.ContextWrapper context, params PMPermission[] permissions) =>
            permissions.Select(x => context.CheckCallingOrSelfPermission(((int)x).GetEnumDescription<PMPermission>())).ToArray();

        /// <summary>
        /// Async method to start asking permission of the user
        /// </summary>
        /// <param name="activity">Current activity</param>
        /// <param name="permissions">Permissions intended to request</param>
        /// <returns><see cref="Task{Permission[]}"/></returns>
        public static Task<Android.Content.PM.Permission[]> RequestPermissionsAsync(this IUIActivity activity, params PMPermission[] permissions) => activity.RequestPermissionsAsync(permissions.Select(x => ((int)x).GetEnumDescription<PMPermission>()).ToArray());
        #endregion

        #region Internals

        /// <summary>
        /// Cancellation only ends the wait early; the exception is swallowed so callers just
        /// continue.
        /// </summary>
        internal static async Task DelayAsync(Int32 ms, System.Threading.CancellationToken token)
        {
            try
            {
                await Task.Delay(ms, token);
            }
            catch { }
        }

        /// <summary>
        /// Returns the source's Instance whether the delay completes or is cancelled; the source is
        /// disposed only on cancellation.
        /// </summary>
        internal static async Task<object> DelayAsync(Int32 ms, AppCancellationTokenSource source)
        {

            try
            {
                // Accessing source.Token throws if source is null, and that exception is caught
                // below, so a null source returns null.
                await Task.Delay(ms, source.Token);
                return source?.Instance;
            }
            catch
            {
                var value = source?.Instance;
                source?.Dispose();
                return value;
            }
        }

        internal static async Task<object> DelayAsync(TimeSpan timespan, AppCancellationTokenSource source)
        {
            try
            {
                await Task.Delay(timespan, source.Token);
                return source?.Instance;
            }
            catch
            {
                var value = source?.Instance;
                source?.Dispose();
                return value;
            }
        }

        /// <summary>
        /// Preorder depth-first walk over child arrays; the predicate is checked on each parent
        /// before its children are read, never on the items yielded.
        /// </summary>
        internal static IEnumerable<TSource> Hierarchical<TSource>(this TSource source, Func<TSource, TSource[]> subtree, Func<TSource, bool> predicate)
        {
            if (!predicate(source))
                yield break;
            foreach (TSource item in subtree(source))
            {
                yield return item;
                foreach (TSource item2 in item.Hierarchical(subtree, predicate))
                {
                    yield return item2;
                }
            }
        }

        /// <summary>
        /// Follows a single link and yields only the successors, not source itself, stopping at the
        /// first item that fails the predicate.
        /// </summary>
        internal static IEnumerable<TSource> Hierarchical<TSource>(this TSource source, Func<TSource, TSource> sub, Func<TSource, bool> predicate)
        {
            TSource item = source;
            while (true)
            {
                item = sub(item);
                if (!predicate(item))
                    break;
                yield return item;
            }
        }

        /// <summary>
        /// Like Hierarchical but includes source itself, provided it passes the predicate.
        /// </summary>
        internal static IEnumerable<TSource> AllHierarchical<TSource>(this TSource source, Func<TSource, TSource> sub, Func<TSource, bool> predicate)
        {
            TSource item = source;
            while (predicate(item))
            {
                yield return item;
                item = sub(item);
            }
        }

        /// <summary>
        /// Picks a value in [min, max) that is not in the collection, retrying by recursion; if
        /// every value is taken this never finishes.
        /// </summary>
        internal static Int32 GetRandomNumber(this IEnumerable<Int32> collection, Int32 min, Int32 max)
        {
            Int32 result = (new Random()).Next(min, max);
            if (collection.Count(x => x == result) != 0)
            {
                return collection.GetRandomNumber(min, max);
            }
            return result;
        }

        internal static TSource ICast<TSource>(this Object obj) => (TSource)obj;

        /// <summary>
        /// Null items are still passed on; a null handler skips them all.
        /// </summary>
        internal static void ForEach<TSource>(this IEnumerable<TSource> collection, Action<TSource> handler)
        {
            foreach (TSource item in collection)
            {
                handler?.Invoke(item);
            }
        }

        /// <summary>
        /// Gets an decription annotation value of a given enum name
        /// </summary>
        /// <typeparam name="TEnum">The given enum</typeparam>
        /// <param name="value">Value of the enum</param>
        /// <returns><see cref="String"/></returns>
        internal static String GetEnumDescription<TEnum>(this Int32 value) where TEnum : struct
        {
            // GetMember takes the enum name; an undefined value gives a numeric string, no member
            // is found, and null is returned.
            MemberInfo[] memInfo = typeof(TEnum).GetMember(Enum.ToObject(typeof(TEnum), value).ToString());
            if (memInfo == null)
                return null;
            MemberInfo x = memInfo.FirstOrDefault();
            if (x == null)
                return null;
            return x.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        /// <summary>
        /// To get any field value
        /// </summary>
        /// <typeparam name="TSource">Expected return type</typeparam>
        /// <param name="property_name">Property to get</param>
        /// <param name="obj">Object needed</param>
        /// <returns>Value based from the TSource</returns>
        internal static TSource GetFieldValue<TSource>(String property_name, Object obj)
        {
            // Only non-public instance fields declared on the runtime type itself are found; an
            // inherited private field returns default.
            return (TSource)obj?.GetType().GetField(property_name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(obj);
        }

        /// <summary>
        /// To get any field value
        /// </summary>
        /// <typeparam name="TSource">Expected return type</typeparam>
        /// <param name="type">class to get field from</param>
        /// <param name="property_name">Property to get</param>
        /// <param name="obj">Object needed</param>
        /// <returns>Value based from the TSource</returns>
        internal static TSource GetFieldValue<TSource>(Type type, String property_name, Object obj)
        {
            return (TSource)type?.GetField(property_name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(obj);
        }

        /// <summary>
        /// To get any property value
        /// </summary>
        /// <typeparam name="TSource">Expected return type</typeparam>
        /// <param name="property_name">Property to get</param>
        /// <param name="obj">Object needed</param>
        /// <returns>Value based from the TSource</returns>
        internal static TSource GetPropertyValue<TSource>(String property_name, Object obj)
        {
            return (TSource)obj?.GetType().GetProperty(property_name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(obj);
        }

        /// <summary>
        /// To set any non-public property value
        /// </summary>
        /// <param name="property_name">Property to set</param>
        /// <param name="obj">Object needed</param>
        /// <param name="value">Value to set</param>
        internal static void SetPublicPropertyValue(String property_name, Object obj, Object value)
        {
            // Despite its name, only non-public properties are matched.
            obj?.GetType().GetProperty(property_name, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(obj, value);
        }

        /// <summary>
        /// To set any private property value
        /// </summary>
        /// <param name="property_name">Property to set</param>
        /// <param name="obj">Object needed</param>
        /// <param name="value">Value to set</param>
        internal static void SetPropertyValue(String property_name, Object obj, Object value)
        {
            // Writes the compiler-generated backing field of an auto-property, so it works on
            // get-only properties; non-auto properties are left unchanged.
            obj?.GetType().GetProperty(property_name)?.DeclaringType?.GetField($"<{property_name}>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(obj, value);
        }

        /// <summary>
        /// To get and invoke all multicast field using reflection
        /// </summary>
        /// <param name="type">Type of the object</param>
        /// <param name="field_name">Field name</param>
        /// <param name="obj">Object instance</param>
        /// <param name="parameters">Method Parameter(s)</param>
        internal static void InvokeFieldMulticastDelegate(Type type, String field_name, Object obj, params object[] parameters)
        {
            var multicast = type?.GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(obj) as MulticastDelegate;
            if (multicast == null)
                return;
            // Each handler is invoked separately, so an exception from one stops those that
            // follow.
            multicast.GetInvocationList().ForEach(x => x.Method?.Invoke(x.Target, parameters));
        }

        /// <summary>
        /// To get and invoke all multicast field using reflection
        /// </summary>
        /// <param name="field_name">Field name</param>
        /// <param name="obj">Object instance</param>
        /// <param name="parameters">Method Parameter(s)</param>
        internal static void InvokeFieldMulticastDelegate(String field_name, Object obj, params object[] parameters)
        {
            var multicast = obj?.GetType()?.GetField(field_name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(obj) as MulticastDelegate;
            if (multicast == null)
                return;
            multicast.GetInvocationList().ForEach(x => x.Method?.Invoke(x.Target, parameters));
        }

        /// <summary>
        /// To invoke a method using reflection
        /// </summary>
        /// <param name="method_name">Method name</param>
        /// <param name="obj">Object needed</param>
        /// <param name="parameters">Method Parameter(s)</param>
        internal static void InvokeMethod(String method_name, Object obj, params object[] parameters)
        {
            try
            {
                obj?.GetType().GetMethod(method_name, BindingFlags.Instance | BindingFlags.NonPublic)
                    ?.Invoke(obj, parameters);
            }
            catch (System.Exception ee)
            {
                var exception = ee;
                // Unwraps reflection's TargetInvocationException layers so callers see the
                // exception thrown by the method itself.
                while (exception is TargetInvocationException)
                    exception = exception.InnerException;
                throw exception ?? ee;
            }
        }

        /// <summary>
        /// To invoke a static class method using relfection
        /// </summary>
        /// <param name="type">Type of the static class</param>
        /// <param name="method_name">Method name</param>
        /// <param name="parameters">Method Parameter(s)</param>
        internal static void InvokeStaticClassMethod(Type type, String method_name, params object[] parameters)
        {
            // Only non-public static methods are matched; a missing method does nothing.
            type.GetMethod(method_name, BindingFlags.Static | BindingFlags.NonPublic)
                ?.Invoke(null, parameters);
        }

        #endregion

    }
}
