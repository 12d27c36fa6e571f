/*
 * Declares a per-key settings store with typed get and set, key checks and removal, plus a static
 * Default slot on the interface for a shared instance.
 */
namespace Platform.Environment
{
    public interface IUserDefault
    {
        static IUserDefault Default { get; set; }

        bool HasKey(string key);
        void RemoveKey(string key);
        bool GetBool(string key);
        void SetBool(string key, bool value);
        int GetInt(string key);
        void SetInt(string key, int value);
        float GetFloat(string key);
        void SetFloat(string key, float value);
        string GetString(string key);
        void SetString(string key, string value);
    }
}
