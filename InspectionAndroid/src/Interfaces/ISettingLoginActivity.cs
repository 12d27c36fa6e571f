/*
 * Contract for login settings: user ID and password text, each with an enabled flag.
 */
namespace InspectionAndroid.Interfaces
{
    public interface ISettingLoginActivity
    {
        string UserIdText { get; set; }

        string PasswordText { get; set; }

        bool UserIdEnabled { get; set; }

        bool PasswordEnabled { get; set; }
    }
}
