/*
 * Describes one version: subclasses list its commands in OnCommandCreating and may hook
 * preparation and completion. Builder collects those commands and compiles them into instructors
 * bound to the version's frozen environments.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Replicator
{
	public abstract class VersionBuilder
	{
		public abstract void OnCommandCreating(VersionBuilder.Builder builder);
		/// <summary>
		/// Returning false makes Replicator skip this version's commands and its completion hook.
		/// </summary>
		public virtual Task<Boolean> OnPreparationAsync(Context context)
		{
			return Task.FromResult(true);
		}
		public virtual Task OnCompletionAsync(Context context)
		{
			return Task.CompletedTask;
		}

		internal VersionBuilder.Builder ToBuilder()
		{
			// Each call starts a new, empty command list.
			VersionBuilder.Builder task = new();
			this.OnCommandCreating(task);
			return task;
		}

		public abstract String VersionString { get; }
		public abstract DateTime Release { get; }

		public sealed class Builder
		{
			private List<ICommand> _CommandCollection = new();
			/// <summary>
			/// Counts skippable commands too, even those Compile will drop.
			/// </summary>
			public Int32 Count
			{
				get
				{
					return this._CommandCollection.Count;
				}
			}

			internal Builder()
			{

			}

			public TCommand Add<TCommand>() where TCommand : ICommand
			{
				// TCommand needs a public parameterless constructor.
				TCommand command = Activator.CreateInstance<TCommand>();
				this._CommandCollection.Add(command);
				return command;
			}

			public TCommand Skip<TCommand>() where TCommand : ICommand
			{
				TCommand command = Activator.CreateInstance<TCommand>();
				// Skippable is set through its backing field.
				Replicator.SetPublicPropertyValue(nameof(ICommand.Skippable), command, true);
				this._CommandCollection.Add(command);
				return command;
			}

			internal ReadOnlyCollection<Instructor> Compile(Context context)
			{
				StringBinder binder = new()
				{
					{ "GlobalEnvironment", (ReadOnlyDynamicCollection)context.GlobalEnvironment },
					{ "Environment", (ReadOnlyDynamicCollection)context.Environment }
				};

				// For every version except VersionRange.To, skippable commands are dropped: in a
				// 1-to-3 range, a Skip command declared for version 2 is dropped, while one
				// declared for version 3 runs.
				return (context.Version != context.VersionRange.To ? from x in this._CommandCollection where !x.Skippable select x : this._CommandCollection).Select(x => x.Mapping(binder)).ToList().AsReadOnly();
			}
		}
	}
}
