using TELNORO.Common.Utilities.Service;
using TELNORO.Mobile.Infrastructure.Credentials;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.Synchronization.Resource;
using Replicator;
using Replicator.Resource.DbClient;
using Replicator.Resource.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using HttpRequestException = TELNORO.Common.Utilities.Exception.HttpRequestException;

namespace TELNORO.Mobile.Infrastructure.Synchronization
{
    /// <summary>
    /// The app's side of a synchronization run. Preparation reads the database info, checks the
    /// service, signs in and opens the database transaction that every command writes in;
    /// completion records the sync date and commits; a failure rolls the transaction back.
    /// The run needs the resources "Db" (IDbConnection), "Http" (HttpClient), "TZInput"
    /// (InputResource&lt;bool&gt;), "AuthInput" (InputResource&lt;TELNORO_SEC_USER&gt;) and
    /// "Notification" (NotifyResource), and GlobalEnvironment.UserId, UserPassword and
    /// DocumentCache set by the caller.
    /// </summary>
    public abstract class MobileDistributor : Replicator.Distributor.Distributor
    {
        public abstract string ProductCode { get; }
        public abstract string ProductName { get; }
        public abstract string ProductServiceName { get; }
        public abstract string BNVersion { get; }
        /// <summary>
        /// APPKEY_ID of the TELNORO_CONFIG_APPSETTINGS row holding the service address.
        /// </summary>
        public abstract string ProductServiceUriKeyId { get; }

        /// <summary>
        /// The versions added in OnVersionCreating, in the order they were added.
        /// </summary>
        private IEnumerable<Replicator.Version> Versions => ToBuilder(null, null).Versions.Select(x => GetVersion(x.VersionString));

        /// <summary>
        /// Numbers the text as the Builder does, e.g. "2.0" and "2.0.0" give the same number. Throws
        /// VersionException for text that is not a version; the version need not be registered.
        /// </summary>
        public Replicator.Version GetVersion(string version) => Builder.ToVersion(version);

        public bool Contains(Replicator.Version version) => Versions.Any(x => x == version);

        /// <summary>
        /// True only for the highest registered version; an unregistered higher one is not newest.
        /// </summary>
        public bool IsNewest(Replicator.Version version) => Contains(version) && Versions.All(x => x <= version);

        public override async Task OnPreparationAsync(Context context)
        {
            IDbConnection connection = context.Allocator.Get<IDbConnection>("Db");
            HttpClient http = context.Allocator.Get<HttpClient>("Http");

            // IP_ADDRESS is the service address stored under ProductServiceUriKeyId; the sign-in
            // address is the common one.
            TELNORO_DBS_DATABASEINFO db_info = Configuration.GetDbInfo(connection, this);
            string auth_uri = Configuration.GetServiceUri(connection, ProductServiceUriKeyId).First(x => x.APPKEY_ID == "BNAuthenticationWebApiURL").KEY_VALUE;
            TimeZoneOffset time_zone = Configuration.GetTimeZone(db_info);

            context.GlobalEnvironment.BaseUrl = db_info.IP_ADDRESS;
            context.GlobalEnvironment.VesselId = db_info.VESSEL_ID;
            // A database never synchronized sends and asks for everything.
            context.GlobalEnvironment.LastSyncDate = db_info.DB_SYNCDATE ?? DateTime.MinValue;

            ServiceInfo info = await Utilities.TestServiceConnection(http, db_info.IP_ADDRESS, ProductCode, BNVersion, db_info.DB_ID, Vessel.GetVessel(connection, db_info.VESSEL_ID).DB_ID, context.Token);

            // Local dates are in the database's time zone (SERVER_TIMEZONE); the commands shift
            // them by this many minutes into the service's. A difference is sent only when the
            // user agrees.
            int tz_offset = info.UTC - (int)time_zone.Offset.TotalMinutes;
            if (tz_offset != 0 && !await context.Allocator.Get<InputResource<bool>>("TZInput").RequestInputAsync($"The time zone of the server ({TimeZoneOffset.CreateByMinute(info.UTC)}) is different from the time zone of the database ({time_zone}). Do you want to continue?"))
                throw new ServiceException($"Time zone is not matched. (Database: {time_zone}; Service: {TimeZoneOffset.CreateByMinute(info.UTC)})");
            context.GlobalEnvironment.TZOffset = tz_offset;

            // Signs in with the caller's user; while the service refuses the credentials, the user
            // is asked for them, and the user given replaces UserId and UserPassword.
            string user_id = context.GlobalEnvironment.UserId;
            string password = context.GlobalEnvironment.UserPassword;
            string token;
            while (true)
            {
                try
                {
                    token = await Utilities.GetJwtToken(http, auth_uri, user_id, password, context.Token);
                    break;
                }
                catch (HttpRequestException e) when (e.StatusCode == (int)HttpStatusCode.Unauthorized)
                {
                    TELNORO_SEC_USER user = await context.Allocator.Get<InputResource<TELNORO_SEC_USER>>("AuthInput").RequestInputAsync(e.Message);
                    context.GlobalEnvironment.UserId = user_id = user.USERID;
                    context.GlobalEnvironment.UserPassword = password = user.PASSWORD;
                }
            }
            // Every later request of the run carries the token.
            http.AddHeader("Authorization", $"Bearer {token}");

            context.GlobalEnvironment.SyncDate = time_zone.Now;
            context.GlobalEnvironment.DbTransaction = connection.BeginTransaction();
        }

        public override Task OnCompletionAsync(Context context)
        {
            // The run can no longer be cancelled.
            context.Allocator.Get<NotifyResource>("Notification").Notify();

            IDbConnection connection = context.Allocator.Get<IDbConnection>("Db");
            IDbTransaction transaction = context.GlobalEnvironment.DbTransaction;

            // Written inside the transaction, so the sync date moves only with the data.
            Configuration.UpdateLastSyncDate(connection, (string)context.GlobalEnvironment.UserId, (DateTime)context.GlobalEnvironment.SyncDate);
            transaction.Commit();

            return Task.CompletedTask;
        }

        public override Task OnRollbackAsync(Context context, Exception exception)
        {
            // A failure before preparation opened the transaction leaves none to roll back.
            context.Allocator.Get<IDbConnection>("Db").Transaction?.Rollback();

            return Task.CompletedTask;
        }
    }
}
