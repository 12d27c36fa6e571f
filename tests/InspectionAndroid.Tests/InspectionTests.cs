/*
 * Tests sign-in and credential checks, then the saving and reading back of audit reports,
 * checklist answers, findings and documents. Each test first runs TestApp.Configure or
 * TestApp.SignIn and works on a database that TestApp creates, because every call goes through the
 * shared static AppSetting.TELNORO_SQLITE connection. SaveAuditAsync is the common setup: it saves
 * one audit and returns the only report listed, which the checklist test then answers against.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using Xunit;
using CredentialLogin = TELNORO.Mobile.Infrastructure.Credentials.Login;
using CredentialVessel = TELNORO.Mobile.Infrastructure.Credentials.Vessel;

namespace InspectionAndroid.Tests
{
    // 007 and 008 on a database made from the shipped schema.
    public class InspectionTests
    {
        [Fact]
        public void Login_RefusesADatabaseWithoutALicence()
        {
            // A freshly created database has no licence, so Login throws before any user is set.
            TestApp.Configure();
            Assert.True(Configuration.SetDbPath(TestApp.CreateDatabase()));

            ConfigurationException refused = Assert.Throws<ConfigurationException>(() => Configuration.Login(AppSetting.TELNORO_SQLITE, TestApp.UserId, TestApp.Password));

            Assert.Equal("License is missing", refused.Message);
            // A refused login leaves AppSetting.USER null.
            Assert.Null(AppSetting.USER);
        }

        [Fact]
        public void LoginVerify_TakesTheRightPasswordAndRefusesAnother()
        {
            TestApp.Configure();
            Configuration.SetDbPath(TestApp.CreateDatabase());

            // The user id is accepted in lower case, so it is matched without regard to case.
            Assert.Equal("Ann Walker", CredentialLogin.Verify(AppSetting.TELNORO_SQLITE, "insp01", "secret").NAME);
            // A password that differs from the accepted one only in case is refused, so passwords
            // are matched with case.
            Assert.Throws<CredentialException>(() => CredentialLogin.Verify(AppSetting.TELNORO_SQLITE, "INSP01", "Secret"));
            // An unknown user id is refused with the same exception.
            Assert.Throws<CredentialException>(() => CredentialLogin.Verify(AppSetting.TELNORO_SQLITE, "NOBODY", "secret"));
        }

        [Fact]
        public void VesselVerify_GivesTheUsersVesselOnly()
        {
            TestApp.Configure();
            Configuration.SetDbPath(TestApp.CreateDatabase());

            // The vessel id is also accepted in lower case for this user.
            Assert.Equal("MV Test Carrier", CredentialVessel.Verify(AppSetting.TELNORO_SQLITE, "v01", "INSP01").VESSEL_NAME);
            // A different vessel id is refused for the same user.
            Assert.Throws<CredentialException>(() => CredentialVessel.Verify(AppSetting.TELNORO_SQLITE, "V02", "INSP01"));
        }

        /// <summary>
        /// Saves one audit built from codes that exist in the test database and returns the single
        /// resulting row from the report listing.
        /// </summary>
        static async Task<REPORT_INFO> SaveAuditAsync()
        {
            // The port, inspector, template and audit codes are stored as given; the listing later
            // turns them into descriptions, as the assertions in the next test show.
            REPORT_AU_IA_DETAIL audit = new REPORT_AU_IA_DETAIL
            {
                CATEGORY_ID = Report.ReportAUId,
                INPUT_TITLE = "Annual ISM audit",
                INPUT_INVOLVE_INTERNAL = -1,
                INPUT_AUDITINSPECT_CODE = 101,
                INPUT_AUDITINSPECT_DATE_FROM = new DateTime(2026, 12, 1),
                INPUT_AUDITINSPECT_DATE_TO = new DateTime(2026, 12, 2),
                INPUT_CHECKLISTTMPL_RECID = "T01",
                INPUT_AUIS_PORT = "NLRTM",
                INPUT_AUIS_INSPECTOR = "I01",
            };
            // Saving returns a positive count on success; it is given a blank REPORT_INFO together
            // with the detail to store.
            Assert.True(await Report.ExecuteReportAsync(new REPORT_INFO(), audit, DateTime.Now) > 0);
            // Assert.Single both checks that exactly one report is listed and returns that report.
            return Assert.Single(await Report.GetReportInfoAsync());
        }

        [Fact]
        public async Task AnAuditReportIsSavedAndListed()
        {
            TestApp.SignIn();

            REPORT_INFO listed = await SaveAuditAsync();

            Assert.Equal("Annual ISM audit", listed.TITLE);
            // The port and template codes come back from the listing as their descriptions, so the
            // listing joins the saved codes to their lookup rows.
            Assert.Equal("Rotterdam", listed.PORT_DESCRIPTION);
            Assert.Equal("Hull and deck checklist", listed.TMPL_DESCRIPTION);
            // ITEM_TOTAL counts the checklist items that the listing attaches to the saved audit.
            Assert.Equal(2, listed.ITEM_TOTAL);
        }

        [Fact]
        public async Task AChecklistItemIsAnswered()
        {
            TestApp.SignIn();
            REPORT_INFO report = await SaveAuditAsync();
            CHECKLIST_ITEM item = (await ReportChecklist.GetChecklistItemAsync(report)).First(x => x.REC_ID == "TI01");

            // Setting the category index to NCIndex records the item as a non-conformity, which is
            // stored as NC = -1.
            item.INPUT_CATEGORY_INDEX = ReportChecklist.NCIndex;
            item.INPUT_COMMENTS = "Corrosion at frame 42";
            Assert.Equal(1, await ReportChecklist.ExecuteChecklistItemAsync(report, item, DateTime.Now));

            CHECKLIST_ITEM saved = (await ReportChecklist.GetChecklistItemAsync(report)).First(x => x.REC_ID == "TI01");
            Assert.Equal(-1, saved.NC);
            Assert.Equal("Corrosion at frame 42", saved.COMMENTS);
            // After one item is answered as a non-conformity, the report's NC_TOTAL rises to 1, so
            // the listing's totals follow the answered items.
            Assert.Equal(1, Assert.Single(await Report.GetReportInfoAsync()).NC_TOTAL);
        }

        [Fact]
        public async Task AFindingIsSavedAndReadBack()
        {
            TestApp.SignIn();
            // The newline in the description checks that multi-line text is stored and read back
            // unchanged.
            REPORT_FINDING_DETAIL finding = new REPORT_FINDING_DETAIL { INPUT_DESCRIPTION = "Oil leak\nunder winch 2", INPUT_LOC_ID = "201" };

            await ReportEvent.ExecuteFindingReportAsync(new REPORT_EVENT_INFO(), finding, DateTime.Now);
            // The test reads the generated id straight from the finding table, and Single asserts
            // that exactly one finding row exists.
            string id = (string)AppSetting.TELNORO_SQLITE.ExecuteQuery("SELECT FINDING_ITEM_ID FROM TELNORO_FINDING").Single()["FINDING_ITEM_ID"];

            REPORT_FINDING_DETAIL read = await ReportEvent.GetFindingReportAsync(id);
            Assert.Equal("Oil leak\nunder winch 2", read.DESCRIPTION);
            Assert.Equal("201", read.LOC_ID);
        }

        [Fact]
        public async Task ADocumentIsAddedAndSaved()
        {
            TestApp.SignIn();
            string file = Path.Combine(AppSetting.ROOT_DIRECTORY, "survey.txt");
            File.WriteAllText(file, "Class survey notes");
            DocumentManager manager = new DocumentManager();

            // Adding a file marks the manager as changed; the save below depends on that state.
            manager.Add(null, file, null);
            Assert.True(manager.HasChanges);
            // The item id and category must be set before Save, because the document is looked up
            // by that same pair when it is read back.
            manager.SetItemId("F01");
            manager.SetCategoryId(ReportEvent.ReportFindingId);
            DocumentManager.Save(manager, DateTime.Now);

            DocumentManager read = new DocumentManager();
            read.Append(await DocumentManager.GetDocumentAsync(ReportEvent.ReportFindingId, "F01"));
            DOCUMENT saved = Assert.Single(read.Document);
            // A .txt file is stored with ApplicationMimeType.
            Assert.Equal(DocumentManager.ApplicationMimeType, saved.MIME_TYPE);
            Assert.Equal("Class survey notes", File.ReadAllText(saved.PATH));
            // The read-back path lies under the document cache directory and holds the original
            // text.
            Assert.StartsWith(AppSetting.DOCUMENT_CACHE_DIRECTORY, saved.PATH);
        }
    }
}
