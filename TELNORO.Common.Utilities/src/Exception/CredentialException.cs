/*
 * Factories for login and vessel-access failures with fixed user-facing messages; each returns the
 * exception and leaves throwing to the caller.
 */
namespace TELNORO.Common.Utilities.Exception
{
    public class CredentialException : TELNOROException
    {
        public CredentialException(string message)
            : base(message)
        {
        }

        public static CredentialException InvalidLoginAcount()
            => new CredentialException("Could not find your TELNORO Account");

        public static CredentialException InvalidLoginPassword()
            => new CredentialException("Invalid password");

        /// <summary>
        /// The vessel name appears in double quotes inside the message.
        /// </summary>
        public static CredentialException UserVesselAccessDenied(string vessel)
            => new CredentialException($"You have no access right for \"{vessel}\"");
    }
}
