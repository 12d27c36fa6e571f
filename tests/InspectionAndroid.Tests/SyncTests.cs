using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Replicator;
using Replicator.Resource;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Infrastructure.Synchronization.Resource;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using Xunit;
using CredentialConfiguration = TELNORO.Mobile.Infrastructure.Credentials.Configuration;

namespace InspectionAndroid.Tests
{
    public class SyncTests
    {
        static async Task SyncAsync(string db_path)
        {
            using SQLiteConnection connection = new SQLiteConnection(db_path, false);
            var setting = new ReplicatorSettings()
            {
                BufferSize = 1000000,
                Resources = new ResourceCollection()
                {
                    { "Http", new Replicator.Resource.Http.HttpClient() },
                    { "Db", connection },
                    { "TZInput", new InputResource<bool>(x => Task.FromResult(true)) },
                    { "AuthInput", new InputResource<TELNORO_SEC_USER>(x => throw new Exception("asked " + x[0])) },
                    { "Notification", new NotifyResource(x => { }) }
                }
            };
            var information = CredentialConfiguration.GetDbInfo(connection);
            setting.GlobalEnvironment.DocumentCache = Configuration.GetDocumentCacheDirectoryFromPath(db_path);
            setting.GlobalEnvironment.UserId = AppSetting.USER.USERID;
            setting.GlobalEnvironment.UserPassword = AppSetting.USER.PASSWORD;
            var replicator = new Replicator.Replicator(new TELNORO.Mobile.Inspection.Synchronization.Distributor().ToBuilder(information.DB_VERSION, information.DB_VERSION), setting);
            await replicator.ExecuteAsync(CancellationToken.None);
        }

        [Fact]
        public async Task ASyncUploadsAReportAndDownloadsATemplate_AndASecondSyncUploadsItNoMore()
        {
            TestApp.SignIn();
            using TestServer server = new TestServer("INSERT INTO TELNORO_REG_CHECKLIST_TMPL (CHECKLISTTMPL_RECID, DESCRIPTION, INACTIVE, REC_DELETED, REC_REVDATE) VALUES ('T02', 'Engine room checklist', 0, 0, '2026-12-01 10:00:00');");
            CredentialConfiguration.GetServiceUri(AppSetting.TELNORO_SQLITE, AppSetting.APPURIKEY_ID);
            CredentialConfiguration.UpdateServiceUri(AppSetting.TELNORO_SQLITE, AppSetting.APPURIKEY_ID, server.Url, "INSP01");
            CredentialConfiguration.UpdateAuthUri(AppSetting.TELNORO_SQLITE, server.Url, "INSP01");
            var audit = new REPORT_AU_IA_DETAIL { CATEGORY_ID = Report.ReportAUId, INPUT_TITLE = "Annual ISM audit", INPUT_INVOLVE_INTERNAL = -1, INPUT_AUDITINSPECT_CODE = 101, INPUT_CHECKLISTTMPL_RECID = "T01", INPUT_AUIS_PORT = "NLRTM", INPUT_AUIS_INSPECTOR = "I01" };
            await Report.ExecuteReportAsync(new REPORT_INFO(), audit, DateTime.Now);

            await SyncAsync(AppSetting.DB_PATH);

            using SQLiteConnection s = new SQLiteConnection(server.DataFile, false);
            Assert.Single(s.ExecuteQuery("SELECT * FROM TELNORO_RPT_MAIN"));
            Assert.Single(AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT * FROM TELNORO_REG_CHECKLIST_TMPL WHERE CHECKLISTTMPL_RECID = 'T02'"));
            s.ExecuteNonQuery("UPDATE TELNORO_RPT_MAIN SET DESCRIPTION = 'changed on server'");
            await SyncAsync(AppSetting.DB_PATH);
            Assert.Equal("changed on server", s.ExecuteQuery("SELECT DESCRIPTION FROM TELNORO_RPT_MAIN").Single()["DESCRIPTION"]);
        }
    }
}
