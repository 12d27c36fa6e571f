/*
 * Contract exposing login user ID, password and a remember flag.
 */
namespace InspectionAndroid.Interfaces
{
    public interface ILoginActivity
    {
        string UserIdText { get; set; }

        string PasswordText { get; set; }

        bool RememberCredential { get; set; }
    }
}
