/*
 * Builds the app's folder tree under the device document directory and owns the current database
 * configuration, which it rebuilds from the stored DB_PATH setting. The constructor creates the
 * Database, DatabaseFiles, Temp and Temp/DocumentCache folders, opens a configuration when one is
 * wanted, and can register itself as Default. SetDefaultDbConnection replaces the configuration
 * outright. SwitchDefaultDbConnection carries the logged-in user and the Reset subscribers over to
 * the new database. Derived classes supply product identity and can override how configurations
 * and connections are made.
 */
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure;
using TELNORO.Mobile.Infrastructure.Synchronization;
using Replicator.Resource.DbClient;
using System.IO;

namespace TELNORO.Mobile.Infrastructure.Application
{
	public abstract class AppEnvironment<TCredential> where TCredential : BNCredential
	{
		/// <summary>
		/// Holds the last instance constructed with is_default true; each such construction
		/// replaces the previous one.
		/// </summary>
		public static AppEnvironment<TCredential> Default { get; private set; }

		public abstract string BNVersion { get; }
		public abstract string ProductVersion { get; }
		public abstract string ProductName { get; }
		public abstract string ProductCode { get; }
		public abstract string ProductProfileId { get; }
		public abstract string ProductServiceUriKeyId { get; }

		public ISystemInformation Information { get; }
		public MobileDistributor Distributor { get; }

		public global::Platform.Environment.IUserDefault UserDefault => Information.UserDefault;

		public IODirectory RootDirectory { get; }

		private IODirectory _DatabaseDirectory;
		public IODirectory DatabaseDirectory => _DatabaseDirectory;

		private IODirectory _DatabaseFilesDirectory;
		public IODirectory DatabaseFilesDirectory => _DatabaseFilesDirectory;

		private IODirectory _TempDirectory;
		public IODirectory TempDirectory => _TempDirectory;

		private IODirectory _TempDocumentCacheDirectory;
		public IODirectory TempDocumentCacheDirectory => _TempDocumentCacheDirectory;

        private DbConfiguration<TCredential> _DbConfiguration;
		public DbConfiguration<TCredential> DbConfiguration => _DbConfiguration;

        // If this setting is false, Apllication do not have database connections.
        public virtual bool DbConfigurationStartup => HasDefaultDbConnection;

		internal const string DbPathKey = "DB_PATH";
		/// <summary>
		/// Only the file name of the stored value is kept, so a path saved under another root still
		/// resolves inside the current Database folder; for example a stored .../Database/a.db
		/// becomes DatabaseDirectory/a.db.
		/// </summary>
		public string DefaultDbConnectionPath => this.DatabaseDirectory.Path.PathCombine(Path.GetFileName(this.UserDefault.GetString(DbPathKey)));
		public bool HasDefaultDbConnection
		{
			get
			{
				if (this.UserDefault.GetString(DbPathKey).IsNullOrWhiteSpace())
					return false;

				if (System.IO.File.Exists(DefaultDbConnectionPath))
					return true;

				// A stored path whose file is gone is dropped from the settings, so reading this
				// property can change UserDefault.
				this.UserDefault.RemoveKey(DbPathKey);
				return false;
			}
		}

		public AppEnvironment(ISystemInformation information, MobileDistributor distributor, bool is_default = true)
		{
			Information = information;
			Distributor = distributor;
			RootDirectory = new IODirectory(Information.DocumentDirectory);
			_DatabaseDirectory = RootDirectory.CreateDirectoryFromPathCombine("Database");
			_DatabaseFilesDirectory = RootDirectory.CreateDirectoryFromPathCombine("DatabaseFiles");
			_TempDirectory = RootDirectory.CreateDirectoryFromPathCombine("Temp");
			_TempDocumentCacheDirectory = _TempDirectory.CreateDirectoryFromPathCombine("DocumentCache");

			// DbConfigurationStartup and OnCreateDbConfiguration are virtual and called from this
			// constructor, so overrides run before any derived constructor body.
			if (DbConfigurationStartup)
				this._DbConfiguration = OnCreateDbConfiguration();

			if (is_default)
				AppEnvironment<TCredential>.Default = this;
		}

		public void SetDefaultDbConnection(string path)
		{
			path = this.DatabaseDirectory.Path.PathCombine(Path.GetFileName(path));

			// The new configuration is built before the old one is disposed, so if building it
			// throws, the current configuration and the stored path stay as they were.
			var configuration = DbConfiguration<TCredential>.CreateFromPath(this, path);

			_DbConfiguration?.Dispose();
			_DbConfiguration = configuration;

			UserDefault.SetString(DbPathKey, path);
		}

		public void SwitchDefaultDbConnection(string path)
		{
			path = this.DatabaseDirectory.Path.PathCombine(Path.GetFileName(path));

			var configuration = DbConfiguration<TCredential>.CreateFromPath(this, path);

			// Expects a current configuration with a logged-in user: this reads that user's id,
			// moves the Reset handlers over and logs the same user into the new database without a
			// password; if it throws, the old configuration and stored path are kept.
			_DbConfiguration.SwitchConfiguration(configuration);
			_DbConfiguration.Dispose();
			_DbConfiguration = configuration;

			UserDefault.SetString(DbPathKey, path);
			// Raised on the new configuration, which now carries the old subscribers, after the
			// path is saved.
			_DbConfiguration.InvokeReset();
		}

		protected virtual DbConfiguration<TCredential> OnCreateDbConfiguration() => DbConfiguration<TCredential>.CreateFromPath(this, this.DefaultDbConnectionPath);
        
        protected internal virtual IDbConnection OnCreateDbConnection(IDbConfiguration configuration) => new SQLite.SQLiteConnection(configuration.DbPath, false);
	}
}
