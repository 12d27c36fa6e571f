using System;

namespace Replicator
{
	/// <summary>
	/// A version's command: it holds the settings given while the version is built and maps them,
	/// bound by a StringBinder, to the Instructor that runs them.
	/// </summary>
	public abstract class Command<TInstructor> : ICommand where TInstructor : Instructor
	{
		/// <summary>
		/// Set through its backing field by VersionBuilder.Builder.Skip.
		/// </summary>
		public Boolean Skippable { get; }

		public abstract TInstructor Mapping(StringBinder binder);

		Instructor ICommand.Mapping(StringBinder binder)
		{
			return this.Mapping(binder);
		}
	}
}
