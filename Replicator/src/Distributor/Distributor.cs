using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Replicator.Distributor
{
	/// <summary>
	/// The product's side of a run: it registers its versions, and prepares, completes or rolls
	/// back the run as a whole around the versions.
	/// </summary>
	public abstract class Distributor
	{
		public abstract void OnVersionCreating(Distributor.Builder builder);
		public virtual Task OnPreparationAsync(Context context)
		{
			return Task.CompletedTask;
		}
		public virtual Task OnCompletionAsync(Context context)
		{
			return Task.CompletedTask;
		}
		public virtual Task OnRollbackAsync(Context context, Exception exception)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// A builder for the registered versions from version 'from' to version 'to', both
		/// included; e.g. "2.0" and "2.0" run version 2.0 alone.
		/// </summary>
		public Distributor.Builder ToBuilder(String from, String to)
		{
			Distributor.Builder builder = new(this, from, to);
			this.OnVersionCreating(builder);
			return builder;
		}

		public sealed class Builder
		{
			private List<VersionBuilder> _VersionCollection = new();

			/// <summary>
			/// The versions added in OnVersionCreating, in the order they were added.
			/// </summary>
			public IReadOnlyList<VersionBuilder> Versions => this._VersionCollection;
			private String _From;
			private String _To;

			public Distributor Distributor { get; }

			internal Builder(Distributor distributor, String from, String to)
			{
				this.Distributor = distributor;
				this._From = from;
				this._To = to;
			}

			/// <summary>
			/// Versions need a public parameterless constructor.
			/// </summary>
			public TVersion Add<TVersion>() where TVersion : VersionBuilder
			{
				TVersion version = Activator.CreateInstance<TVersion>();
				this._VersionCollection.Add(version);
				return version;
			}

			/// <summary>
			/// The versions to run, in ascending order, the same order as CombineVersion.
			/// </summary>
			public ReadOnlyCollection<VersionBuilder> Compile(Logger logger)
			{
				List<VersionBuilder> builders = (from x in this.Select() select x.Value).ToList();

				foreach (VersionBuilder builder in builders)
				{
					logger.LogMessage(LogLevel.Debug, $"Version {builder.VersionString} ({builder.Release:yyyy-MM-dd})");
				}

				return builders.AsReadOnly();
			}

			/// <summary>
			/// The Version of each version to run, in the order of Compile.
			/// </summary>
			public IEnumerable<Version> CombineVersion(Logger logger)
			{
				List<Version> versions = (from x in this.Select() select x.Key).ToList();
				logger.LogMessage(LogLevel.Information, $"{versions.Count} version(s) from {this._From} to {this._To}");
				return versions;
			}

			/// <summary>
			/// Throws when 'from' or 'to' is not a registered version, so a database at a version
			/// that no longer exists is refused rather than run with nothing.
			/// </summary>
			private List<KeyValuePair<Version, VersionBuilder>> Select()
			{
				List<KeyValuePair<Version, VersionBuilder>> versions = (from x in this._VersionCollection select new KeyValuePair<Version, VersionBuilder>(Builder.ToVersion(x.VersionString), x)).ToList();
				Version from_version = Builder.ToVersion(this._From);
				Version to_version = Builder.ToVersion(this._To);

				if (!versions.Any(x => x.Key == from_version))
				{
					throw VersionException.VersionNotPresentInVersionRange(this._From);
				}

				if (!versions.Any(x => x.Key == to_version))
				{
					throw VersionException.VersionNotPresentInVersionRange(this._To);
				}

				// Stable, so versions with the same number keep the order they were added in.
				return (from x in versions where x.Key >= from_version && x.Key <= to_version orderby x.Key.VersionNumber select x).ToList();
			}

			/// <summary>
			/// "major.minor[.build[.revision]]", each part 0 to 65535, packed 16 bits a part, so
			/// "2.0" is 2 &lt;&lt; 48 and "2.0.1" comes after it.
			/// </summary>
			public static Version ToVersion(String version_str)
			{
				if (!System.Version.TryParse(version_str, out System.Version version))
				{
					throw VersionException.VersionInvalidFormat(version_str);
				}

				Int32[] parts = { version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0) };

				if (parts.Any(x => x > UInt16.MaxValue))
				{
					throw VersionException.VersionOutOfRange(version_str);
				}

				return new Version(parts.Aggregate(0L, (number, part) => (number << 16) | (Int64)part), version_str);
			}
		}
	}
}
