/*
 * Checks a user id, and optionally a password, against TELNORO_SEC_USER and returns the matching
 * non-deleted user record or throws a credential exception.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure.Models;
using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Infrastructure.Credentials
{
    public static class Login
    {
        public static TELNORO_SEC_USER Verify(IDbConnection connection, string id)
        {
            // Ids are matched upper-cased, and if several rows match, the first one returned is
            // used.
            var user = connection.ExecuteQuery<TELNORO_SEC_USER>("SELECT * FROM TELNORO_SEC_USER WHERE REC_DELETED = 0 AND USERID = @P0", id.ToUpper()).FirstOrDefault();
            if (user == null)
                throw TELNORO.Common.Utilities.Exception.CredentialException.InvalidLoginAcount();
            return user;
        }

        public static TELNORO_SEC_USER Verify(IDbConnection connection, string id, string password)
        {
            // An unknown id fails here with the account error before any password check.
            var user = Verify(connection, id);

            // The stored PASSWORD is the Base64 text of a SHA-256 hash of the password's ASCII
            // bytes, compared ignoring case.
            var hash = GenerateHashPassword(password);
            
            if (StringComparer.OrdinalIgnoreCase.Compare(hash, user.PASSWORD) != 0)
                throw TELNORO.Common.Utilities.Exception.CredentialException.InvalidLoginPassword();

            return user;
        }

        public static string GenerateHashPassword(string password)
        {
            using (var hash = new SHA256Managed())
                return Convert.ToBase64String(hash.ComputeHash(Encoding.ASCII.GetBytes(password)));
        }
    }
}
