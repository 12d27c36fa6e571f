/*
 * Stores simple key-value settings in the app's default Android shared preferences, with one
 * shared Instance that Init installs as IUserDefault.Default.
 */
using System;
using Android.Content;
using Android.App;

namespace Platform.Environment.Android
{
	public class UserDefault : IUserDefault
	{
		public static readonly IUserDefault Instance = new UserDefault();

		/// <summary>
		/// This is resolved once from Application.Context when the class is first used, so the
		/// context must be ready by then.
		/// </summary>
		public static readonly ISharedPreferences Preference = AndroidX.Preference.PreferenceManager.GetDefaultSharedPreferences(Application.Context);

		UserDefault()
		{
		}

		public bool HasKey(string key) => Preference.Contains(key);
		public void RemoveKey(string key) => Preference.Edit().Remove(key).Apply();

		/// <summary>
		/// Missing keys read as false, 0 or null, so a null from GetString is how callers detect an
		/// unset string.
		/// </summary>
		public bool GetBool(string key) => Preference.GetBoolean(key, false);
		public float GetFloat(string key) => Preference.GetFloat(key, 0F);
		public int GetInt(string key) => Preference.GetInt(key, 0);
		public string GetString(string key) => Preference.GetString(key, null);
	  
		/// <summary>
		/// Apply updates the in-memory preferences at once and writes them to disk in the
		/// background.
		/// </summary>
		public void SetBool(string key, bool value) => Preference.Edit().PutBoolean(key, value).Apply();
		public void SetFloat(string key, float value) => Preference.Edit().PutFloat(key, value).Apply();
		public void SetInt(string key, int value) => Preference.Edit().PutInt(key, value).Apply();
		public void SetString(string key, string value) => Preference.Edit().PutString(key, value).Apply();
		
		public static void Init()
		{
			IUserDefault.Default = Instance;
		}
	}
}
