/*
 * Base for data-access classes that run SQL through one DbConfiguration's connection and stamp
 * records with the logged-in credential's ids and clock. CreateContext fills DbConfiguration by
 * reflection, so the members below work only after that and only while a user is logged in. Delete
 * marks rows as deleted instead of removing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Framework.Entity;
using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Infrastructure.Application
{
    public abstract class DbContext<TCredential> : IDbContext<TCredential> where TCredential : BNCredential
    {
        protected DbConfiguration<TCredential> DbConfiguration { get; }
        protected IDbConnection Connection => DbConfiguration.Connection;

        protected TCredential Credential => DbConfiguration.Credential;
        /// <summary>
        /// These read through Credential, so they need a logged-in credential.
        /// </summary>
        protected string DbId => DbConfiguration.Credential.System.SYSTEM_DBID;
        protected string UserId => DbConfiguration.Credential.User.USERID;
        protected string VesselId => DbConfiguration.Credential.Vessel.VESSEL_ID;
        /// <summary>
        /// Now is the database's time zone clock; DeviceNow is the device's local clock.
        /// </summary>
        protected DateTime Now => DbConfiguration.Credential.TimeZone.Now;
        protected DateTime DeviceNow => DateTime.Now;

        /// <summary>
        /// Ids are the database id plus a GUID, e.g. DbId S1 gives S1- followed by a new GUID, so
        /// rows from different databases carry different prefixes.
        /// </summary>
        protected string NewId() => $"{this.DbId}-{Guid.NewGuid()}";
        
        protected void BeginTransaction() => Connection.BeginTransaction();
        /// <summary>
        /// Commit and Rollback act on the transaction opened by BeginTransaction on the shared
        /// connection.
        /// </summary>
        protected void Commit() => Connection.Transaction.Commit();
        protected void Rollback() => Connection.Transaction.Rollback();

        protected int Execute(string command, params object[] parameters) => Connection.ExecuteNonQuery(command, parameters);
        protected Task<int> ExecuteAsync(string command, params object[] parameters) => Connection.ExecuteNonQueryAsync(command, default(CancellationToken), parameters);

        protected List<Dictionary<string, object>> ExecuteQuery(string query, params object[] parameters) => Connection.ExecuteQuery(query, parameters).ToList();
        /// <summary>
        /// Runs the synchronous query on a thread-pool thread and buffers all rows into a list.
        /// </summary>
        protected Task<List<Dictionary<string, object>>> ExecuteQueryAsync(string query, params object[] parameters) => Task.Run(() => { return Connection.ExecuteQuery(query, parameters).ToList(); });

        protected List<TSource> ExecuteQuery<TSource>(string query, params object[] parameters) => Connection.ExecuteQuery<TSource>(query, parameters).ToList();
        protected Task<List<TSource>> ExecuteQueryAsync<TSource>(string query, params object[] parameters) => Task.Run(() => { return Connection.ExecuteQuery<TSource>(query, parameters).ToList(); });

        // Tricker: deleting record with sync columns
        protected int Delete<IEntity>(string where, params object[] parameters) where IEntity : class, IBASSEntity
        {
            // Soft delete: sets REC_DELETED to -1 and stamps the reviser and dates on the matching
            // rows.
            var now = this.Now;
            // The two stamp values are appended after the caller's parameters, so their
            // placeholders start at the caller's count; null parameters count as none.
            var index = parameters?.Length ?? 0;
            var arguments = (parameters ?? new object[0]).Concat(new object[] { UserId, now.Default() }).ToArray();
            // The table name is the entity type's name and where is inserted as SQL text; e.g.
            // where "ID = @P0" with one parameter gives REC_REVISOR = @P1 and both dates = @P2.
            return Execute($"UPDATE {typeof(IEntity).Name} " +
                           $"SET REC_DELETED = -1, REC_REVISOR = @P{index}, REC_REVDATE = @P{index + 1}, REC_REPLDATE = @P{index + 1} " +
                           $"WHERE {where}", arguments);
        }

        /// <summary>
        /// Same statement and parameter numbering as Delete, run through ExecuteAsync.
        /// </summary>
        protected Task<int> DeleteAsync<IEntity>(string where, params object[] parameters) where IEntity : class, IBASSEntity
        {
            var now = this.Now;
            var index = parameters?.Length ?? 0;
            var arguments = (parameters ?? new object[0]).Concat(new object[] { UserId, now.Default() }).ToArray();
            return ExecuteAsync($"UPDATE {typeof(IEntity).Name} " +
                                $"SET REC_DELETED = -1, REC_REVISOR = @P{index}, REC_REVDATE = @P{index + 1}, REC_REPLDATE = @P{index + 1} " +
                                $"WHERE {where}", arguments);
        }
    }
}
