/*
 * Runs a replication job in phases: the distributor builder is compiled into per-version builders
 * and a version range, the distributor prepares, each version in the range prepares, runs its
 * compiled commands as instructors and completes, and then the distributor completes. Each phase
 * gets its own Context carrying the version range, the cancellation token, a logger, a progress
 * reporter, a transfer helper and an allocator over the shared resources, most of them disposed
 * when the phase ends. Replicator passes itself as the listener to these helpers and forwards
 * their notifications to its optional public listeners. If a phase throws, the distributor rolls
 * back and the exception is rethrown.
 */
using Replicator.Distributor;

using System;
using System.Threading;
using System.Threading.Tasks;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;

namespace Replicator
{
	public class Replicator : ILoggerListener, IProgressListener, ITransferListener
	{
		private VersionRange _VersionRange;
		private Progression _Progress;

		/// <summary>
		/// Null when Builder is null.
		/// </summary>
		public Distributor.Distributor Distributor
		{
			get
			{
				return Builder?.Distributor;
			}
		}

		public Distributor.Distributor.Builder Builder { get; }
		public ReplicatorSettings Settings { get; }
		public VersionRange VersionRange
		{
			get
			{
				return _VersionRange;
			}
		}
		public Progression Progress
		{
			get
			{
				return _Progress;
			}
		}

		public ILoggerListener LoggerListener { get; set; }
		public IProgressListener ProgressListener { get; set; }
		public ITransferListener TransferListener { get; set; }

		public Replicator(Distributor.Distributor.Builder builder, ReplicatorSettings settings)
		{
			this.Builder = builder;
			this.Settings = settings;
		}

		/// <summary>
		/// Runs one distributor-level hook with a fresh context whose logger, progress and transfer
		/// report against the distributor. Two clones are taken: one becomes the transfer's own
		/// context and one backs the allocator, and both have the global environment cleared; the
		/// transfer's clone also loses its Transfer. The allocator is stored on the main context
		/// and, like the other objects here, is disposed in reverse order once the hook's task
		/// completes.
		/// </summary>
		private async Task ExecuteDistributorTaskAsync(Func<Context, Task> task, int buffer, DynamicObject global, ResourceCollection resources, CancellationToken token)
		{
			using (Logger logger = new(this, this.Distributor))
			using (PartialProgress progress = new(this, this._Progress, this.Distributor))
			using (Transfer transfer = new(this, this.Distributor, buffer))
			using (Context context = new()
			{
				_VersionRange = this._VersionRange,
				_Token = token,
				_Logger = logger,
				_Progress = progress,
				_Transfer = transfer,
				_GlobalEnvironment = global
			})
			using (Context transfer_context = transfer._Context = (Context)context.Clone())
			using (Context allocator_context = (Context)context.Clone())
			using (context._Allocator = new(allocator_context, resources))
			{
				transfer_context._Transfer = null;
				transfer_context._GlobalEnvironment = allocator_context._GlobalEnvironment = null;
				await task(context);
			}
		}

		/// <summary>
		/// The work runs on a thread-pool task; on failure the returned task faults with the
		/// original exception, after rollback has run.
		/// </summary>
		public Task ExecuteAsync(CancellationToken token)
		{
			return Task.Run(async () =>
			{
				// Falls back to 1024 bytes only when Settings is null; otherwise Settings supplies
				// its own BufferSize.
				Int32 buffer = this.Settings?.BufferSize ?? 1024;
				this._Progress = new Progression();
				// A GlobalEnvironment that is not a DynamicCollection is replaced by an empty one.
				DynamicObject global = this.Settings?.GlobalEnvironment as DynamicCollection
					?? new DynamicCollection();
				ResourceCollection resources = this.Settings?.Resources
					?? new ResourceCollection();
				// Run-level logger, also used for the per-version Finalizing messages; disposed in
				// finally.
				Logger logger = new(this, this);

				try
				{
					new PartialProgress(this, this._Progress, this).Set();
					ReadOnlyCollection<VersionBuilder> builders;

					using (Logger compiling_logger = new(this, this.Builder))
					{
						builders = this.Builder.Compile(compiling_logger);
						// Progress is rebuilt around the version range once that range is known.
						this._VersionRange = new(this.Builder.CombineVersion(compiling_logger));
						this._Progress = new(this._VersionRange);
					}

					new PartialProgress(this, this._Progress, this).Set();
					// The ResourceCollection taken from Settings is frozen itself, so no resource
					// can be added during any hook.
					resources.AsReadOnly();

					new PartialProgress(this, this._Progress, this).Set();
					await this.ExecuteDistributorTaskAsync(this.Distributor.OnPreparationAsync, buffer, global, resources, token);
					// The global environment is writable only during distributor preparation;
					// every version sees the frozen collection.
					global = ((DynamicCollection)global).AsReadOnly();

					new PartialProgress(this, this._Progress, this).Set();

					// builders[i] is paired with the i-th version of the range, so builders must
					// hold at least VersionRange.Count entries or indexing throws.
					for (Int32 i = 0; i < this._VersionRange.Count; i++)
					{
						VersionBuilder version_builder = builders[i];
						using (Logger version_logger = new(this, version_builder))
						using (PartialProgress version_progress = new(this, this._Progress, version_builder))
						using (Context version_context = new()
						{
							_VersionRange = this._VersionRange,
							_Version = this._VersionRange[i],
							_Token = token,
							_Logger = version_logger,
							_Progress = version_progress
						})
						{
							version_progress.Set();
							// Each pass asks the version builder for a fresh command list.
							VersionBuilder.Builder version_task_builder = version_builder.ToBuilder();
							this._Progress = new(version_context);
							// TotalTask counts every declared command, including skippable ones
							// that Compile may drop.
							this._Progress._TotalTask = version_task_builder.Count;
							version_progress.Set();

							using (Transfer version_transfer = new(this, version_builder, buffer))
							using (Context version_transfer_context = version_transfer._Context = (Context)version_context.Clone())
							{
								using (Context version_allocator_context = (Context)version_transfer_context.Clone())
								using (version_context._Allocator = new(version_allocator_context, resources))
								{
									// The allocator context and the version context both get the
									// version transfer explicitly.
									version_allocator_context._Transfer = version_context._Transfer = version_transfer;
									version_context._GlobalEnvironment = global;
									version_context._Environment = new DynamicCollection();

									version_progress.Set();
									// A false result skips this version's commands and its
									// completion hook; the using blocks still dispose what was
									// created.
									if (!await version_builder.OnPreparationAsync(version_context))
									{
										continue;
									}

									// The environment is frozen after preparation; Compile casts
									// both environments to ReadOnlyDynamicCollection and needs
									// this.
									version_context._Environment = ((DynamicCollection)version_context._Environment).AsReadOnly();
									// Clears only the reference; the using statement disposes the
									// preparation allocator when the block ends.
									version_context._Allocator = null;
									version_progress.Set();
								}

								ReadOnlyCollection<Instructor> instructors = version_task_builder.Compile(version_context);

								for (Int32 j = 0; j < instructors.Count; j++)
								{
									this._Progress._Progress = 0;
									// CurrentTask is 1-based: the first instructor reports 1 of
									// TotalTask.
									this._Progress._CurrentTask = j + 1;
									using (Instructor instructor = instructors[j])
									using (Logger instructor_logger = new(this, instructor))
									using (PartialProgress instructor_partial_progress = new(this, this._Progress, instructor))
									using (Progress instructor_progress = new(this, this._Progress, instructor))
									using (Transfer instructor_transfer = new(this, instructor, buffer))
									using (Context instructor_allocator_context = instructor._Context = (Context)version_context.Clone())
									{
										instructor_allocator_context._Logger = instructor_logger;
										instructor_allocator_context._Progress = instructor_progress;
										instructor_allocator_context._Transfer = instructor_transfer;

										// The instructor transfer's context is built with only the
										// range, version, token, logger and partial progress set,
										// so it reports through the partial progress rather than
										// the per-instructor Progress.
										using (Context instructor_transfer_context = instructor_transfer._Context = new Context()
										{
											_VersionRange = this._VersionRange,
											_Version = instructor_allocator_context._Version,
											_Token = token,
											_Logger = instructor_logger,
											_Progress = instructor_partial_progress
										})
										using (Context instructor_transprogress_context = (Context)instructor_transfer_context.Clone())
										using (Allocator instructor_allocator = instructor_allocator_context._Allocator = new(instructor_transprogress_context, resources))
										{
											instructor_transprogress_context._Transfer = instructor_transfer;
											instructor_partial_progress.Set();
											await instructor.ExecuteAsync();
											instructor_partial_progress.Set();
										}
									}
								}

								// Completion gets a new allocator, again stored on the version
								// context and disposed after the hook.
								using (Context version_finalizing_context = (Context)version_transfer_context.Clone())
								using (Allocator version_finalizing_allocator = version_context._Allocator = new(version_finalizing_context, resources))
								{
									version_finalizing_context._Transfer = version_context._Transfer;
									// Logged through the run-level logger, not version_logger.
									logger.LogMessage(LogLevel.Information, "Finalizing");
									version_progress.Set();
									await version_builder.OnCompletionAsync(version_context);
									logger.LogMessage(LogLevel.Success, "End of Version");
									version_progress.Set();
									version_context._Allocator = null;
								}
							}
						}
					}

					new PartialProgress(this, this._Progress, this).Set();
					await this.ExecuteDistributorTaskAsync(this.Distributor.OnCompletionAsync, buffer, global, resources, token);
					new PartialProgress(this, this._Progress, this).Set();
				}
				catch (Exception catch_exception)
				{
					logger.LogMessage(LogLevel.Error, catch_exception.Message);
					new PartialProgress(this, this._Progress, this).Set();
					await this.ExecuteDistributorTaskAsync((context) => this.Distributor.OnRollbackAsync(context, catch_exception), buffer, global, resources, token);
					new PartialProgress(this, this._Progress, this).Set();
					// Rethrowing through ExceptionDispatchInfo keeps the original stack trace.
					ExceptionDispatchInfo.Capture(catch_exception).Throw();
				}
				finally
				{
					logger.Dispose();
				}
			});
		}

		/// <summary>
		/// Replicator is the listener for every Logger, Progress and Transfer it creates; these
		/// forwards drop notifications when no listener is set.
		/// </summary>
		void ILoggerListener.LogNotify(LogLevel level, String source, String message)
		{
			this.LoggerListener?.LogNotify(level, source, message);
		}

		void IProgressListener.ProgressNotify(Progression progress)
		{
			this.ProgressListener?.ProgressNotify(progress);
		}

		void ITransferListener.DownloadNotify(Transmission transmission)
		{
			this.TransferListener?.DownloadNotify(transmission);
		}

		void ITransferListener.UploadNotify(Transmission transmission)
		{
			this.TransferListener?.UploadNotify(transmission);
		}

		/// <summary>
		/// Writes an auto-property's backing field by its conventional name, so get-only properties
		/// such as ICommand.Skippable can be set. Does nothing when obj is null, no such public
		/// property exists, or the declaring type has no field of that name.
		/// </summary>
		internal static void SetPublicPropertyValue(String property_name, Object obj, Object value)
		{
			FieldInfo? field = obj?.GetType()
				?.GetProperty(property_name)
				?.DeclaringType
				?.GetField($"<{property_name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);

			field?.SetValue(obj, value!);
		}

		/// <summary>
		/// Same as SetPublicPropertyValue, but looks the property up among non-public instance
		/// properties.
		/// </summary>
		internal static void SetInaccessiblePropertyValue(String property_name, Object obj, Object value)
		{
			FieldInfo? field = obj?.GetType()
				?.GetProperty(property_name, BindingFlags.Instance | BindingFlags.NonPublic)
				?.DeclaringType
				?.GetField($"<{property_name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);

			field?.SetValue(obj, value!);
		}
	}
}
