/*
 * Contract exposing two settable strings, UriText and AuthUriText.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IServerConnectionActivity
    {
        string UriText { get; set; }

        string AuthUriText { get; set; }
    }
}
