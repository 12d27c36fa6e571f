/*
 * Ties one database connection to its document folders and to the login state for that database.
 * An AppEnvironment creates it by path, or CreateVirtual by folder. Login, LoginDefault and
 * ResetCredential then build a TCredential through CreateCredential, which checks product,
 * version, license, user and vessel against the connected database. Each successful login raises
 * Reset, and a remembered user id is stored encrypted in UserDefault under USERID. CreateContext
 * hands this configuration to data-access contexts.
 */
using System;
using System.Reflection;
using TELNORO.Common.Encryption;
using TELNORO.Mobile.Infrastructure.Application;
using Replicator.Resource.DbClient;
using System.IO;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure.Credentials;
using TELNORO.Mobile.Infrastructure.Models;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Infrastructure.Application
{
	public sealed class DbConfiguration<TCredential> : IDbConfiguration where TCredential : BNCredential
	{
		/// <summary>
		/// Raised after each successful login or credential rebuild, and by AppEnvironment after a
		/// database switch.
		/// </summary>
		public event EventHandler Reset;
		
		public AppEnvironment<TCredential> Environment { get; }

		public IDbConnection Connection { get; }

		public string DbPath { get; }
		public IODirectory DocumentDirectory { get; }
		public IODirectory DocumentCacheDirectory { get; }

        internal const string UserIdKey = "USERID";

        private TCredential _Credential;
        public TCredential Credential => _Credential;
        public bool HasCredential => _Credential != null;

        public bool HasDefaultCredential => Environment.UserDefault.HasKey(UserIdKey);

        private DbConfiguration(AppEnvironment<TCredential> environment, string path)
        {
            Environment = environment;
            // DbPath is set before the connection is made because the default OnCreateDbConnection
            // opens configuration.DbPath.
            DbPath = path;
            Connection = Environment.OnCreateDbConnection(this);
            // Documents go in a DatabaseFiles subfolder named after the database file without its
            // extension, e.g. Database/a.db uses DatabaseFiles/a.
            DocumentDirectory = Environment.DatabaseFilesDirectory.CreateDirectoryFromPathCombine(Path.GetFileNameWithoutExtension(DbPath));
            DocumentCacheDirectory = DocumentDirectory.CreateDirectoryFromPathCombine("DocumentCache");
        }

        private DbConfiguration(AppEnvironment<TCredential> environment, IODirectory directory)
        {
            Environment = environment;
            // No DbPath is assigned in this form, so OnCreateDbConnection sees it as null.
            Connection = Environment.OnCreateDbConnection(this);
            DocumentDirectory = directory;
            DocumentCacheDirectory = DocumentDirectory.CreateDirectoryFromPathCombine("DocumentCache");
        }

        public bool LoginDefault()
        {
            if (_Credential != null || !HasDefaultCredential)
                return false;

            var id = EncryptionUtil.decrypt(Environment.UserDefault.GetString(UserIdKey));

            // A null password makes CreateCredential check only that the user exists, not the
            // password.
            this._Credential = CreateCredential(id, null);

            InvokeReset();

            return true;
        }

        public Task<bool> LoginDefaultAsync() => Task.Run(LoginDefault);

        public void Login(string id, string password, bool remember_me)
        {
            // Logging out first also clears the remembered id, so if CreateCredential throws, the
            // user ends up logged out and not remembered.
            Logout();

            this._Credential = CreateCredential(id, password);

            if (remember_me)
                Environment.UserDefault.SetString(UserIdKey, EncryptionUtil.encrypt(id));
            else
                Environment.UserDefault.RemoveKey(UserIdKey);

            InvokeReset();
        }

        public Task LoginAsync(string id, string password, bool remember_me) => Task.Run(() => Login(id, password, remember_me));

        public void Logout()
        {
            
            // With the remembered id cleared, LoginDefault returns false until a later login with
            // remember_me.
            Environment.UserDefault.RemoveKey(UserIdKey);

            _Credential?.Dispose();
            this._Credential = null;
        }

        public void ResetCredential()
        {
            try
            {
                // Requires a current credential; its user is logged in again without a password on
                // the same connection.
                var id = this._Credential.User.USERID;
                this._Credential.Dispose();
                this._Credential = null;

                this._Credential = CreateCredential(id, null);

                InvokeReset();
            }
            catch (Exception)
            {
                // On any failure the remembered id is forgotten before rethrowing; if the rebuild
                // itself failed, the credential is already null.
                Environment.UserDefault.RemoveKey(UserIdKey);
                throw;
            }
        }

        // For change database;
        internal void SwitchConfiguration(DbConfiguration<TCredential> configuration)
        {
            var id = this._Credential.User.USERID;
            // Copies this configuration's subscriber list to the target so its Reset reaches the
            // same handlers.
            configuration.Reset = this.Reset;
            // The credential is verified against the target's own connection, so the user must
            // also pass there.
            configuration._Credential = configuration.CreateCredential(id, null);
        }

        public Task ResetCredentialAsync() => Task.Run(ResetCredential);
		
		private TCredential CreateCredential(string id, string password)
		{
            id = id.ToUpper();

            // Activator.CreateInstance needs a public parameterless constructor on TCredential.
            var credential = Activator.CreateInstance<TCredential>();

			// default setting
			var dbconfiguration_info = Configuration.GetDbInfo(Connection);

			// Product code and BN version must match this environment exactly; after that, the
			// database version must be the newest the distributor knows.
			if (dbconfiguration_info.PRODUCT_CODE != Environment.ProductCode || dbconfiguration_info.BN_VERSION != Environment.BNVersion)
				throw new Common.Utilities.Exception.CredentialException($"'{dbconfiguration_info.PRODUCT_NAME}' is not compatible");

			if (!Environment.Distributor.IsNewest(Environment.Distributor.GetVersion(dbconfiguration_info.DB_VERSION)))
				throw new Common.Utilities.Exception.CredentialException($"'v{dbconfiguration_info.DB_VERSION}' is not supported");

			// Writes the get-only BNCredential.DbConfiguration through its backing field; if a
			// lookup finds nothing, the ?. chain skips the assignment.
			typeof(BNCredential).GetProperty("DbConfiguration")
				?.DeclaringType?.GetField("<DbConfiguration>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
				?.SetValue(credential, this);

			// The time zone is set before the license check because expiry is compared with
			// credential.TimeZone.Now.
			credential.TimeZone = Configuration.GetTimeZone(dbconfiguration_info);

            credential.License = License.Verify(Connection, Environment.ProductCode, dbconfiguration_info.DB_ID, credential.TimeZone.Now);
            credential.User = password == null ? Credentials.Login.Verify(Connection, id) : Credentials.Login.Verify(Connection, id, password);
            credential.Vessel = Vessel.Verify(Connection, dbconfiguration_info.VESSEL_ID, id);
            credential.System = Configuration.GetSystemInfo(Connection);

            // Configure runs only after every property is filled, so overrides can rely on them.
            credential.Configure();


			return credential;
		}

		public TContext CreateContext<TContext>() where TContext : IDbContext<TCredential>
		{
			var context = Activator.CreateInstance<TContext>();

			// The search for the non-public property on TContext also finds a protected one
			// declared on a base class such as DbContext, and the backing field is set on that
			// declaring type; if nothing is found, the context comes back without a configuration.
			typeof(TContext).GetProperty("DbConfiguration", BindingFlags.Instance | BindingFlags.NonPublic)
				?.DeclaringType?.GetField("<DbConfiguration>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
				?.SetValue(context, this);

			return context;
		}

        internal void InvokeReset() => Reset?.Invoke(this, EventArgs.Empty);

        public void Dispose()
        {
            Connection.Dispose();
            _Credential?.Dispose();
        }

		public static DbConfiguration<TCredential> CreateFromPath(AppEnvironment<TCredential> environment, string path) => new DbConfiguration<TCredential>(environment, path);

		public static DbConfiguration<TCredential> CreateVirtual(AppEnvironment<TCredential> environment, string dir_name) => new DbConfiguration<TCredential>(environment, environment.DatabaseFilesDirectory.CreateDirectoryFromPathCombine(dir_name));
	}
}
