/*
 * Drives the finding screens through the host's numbered screen dump, taps and typed text, then
 * checks the rows the app wrote to its SQLite database and the files in its document cache. Below
 * finds a control by its label: it scans the numbered lines after the label for a marker such as
 * [type] or [tap], and Fill and Choose act on what it returns. NewFinding signs in, seeds the
 * codes that the pickers list and opens a new finding. A deletion is checked as REC_DELETED set to
 * -1 on rows that stay in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Framework.Core.UIKit;
using InspectionAndroid.Controllers;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using Xunit;
using static InspectionAndroid.Tests.TestScreen;

namespace InspectionAndroid.Tests
{
    // Findings, actions and attachments behind the login: the findings list, the finding detail of
    // each type, corrective and improvement actions, and attachments with their preview and editor.
    public class FindingScreenTests
    {
        // ------------------------------------------------------------------ helpers

        /// <summary>The number of the first line below the line holding the label that holds the mark.</summary>
        static int Below(string label, string mark)
        {
            // Only lines numbered after the label are searched, in screen order, so the first
            // match is the nearest one below it.
            int start = Line(label);
            // Each line reads as optional spaces, its number, a dot, a space, then the text; group
            // 1 is the number and group 2 the text that must hold the mark.
            foreach (Match line in Regex.Matches(Host.Screen(), @"^\s*(\d+)\. (.*)$", RegexOptions.Multiline))
                if (int.Parse(line.Groups[1].Value) > start && line.Groups[2].Value.Contains(mark)) return int.Parse(line.Groups[1].Value);
            // The failure message carries the whole screen, so it shows what was there instead.
            throw new Xunit.Sdk.XunitException($"nothing \"{mark}\" below \"{label}\":\n{Host.Screen()}");
        }

        /// <summary>
        /// Types into the first text field the dump marks [type] below the label.
        /// </summary>
        static void Fill(string label, string text) => Host.Type(Below(label, "[type]"), text);

        /// <summary>Opens the picker below the label and taps its items (a multiple picker ends with its check button).</summary>
        static void Choose(string label, params string[] items)
        {
            // Each item is tapped by its text in the order given, so for a multiple picker the
            // check mark must come last.
            Host.Tap(Below(label, "[tap]"));
            foreach (string item in items) Tap(item);
        }

        static void Exec(string sql, params object[] args) => AppSetting.TELNORO_SQLITE.ExecuteNonQuery(sql, args);

        static List<Dictionary<string, object>> Rows(string sql, params object[] args) => AppSetting.TELNORO_SQLITE.ExecuteQuery(sql, args).ToList();

        /// <summary>
        /// Single throws unless exactly one row comes back; numeric columns arrive as decimals,
        /// which is why the asserts compare with values such as 301m.
        /// </summary>
        static object Value(string sql, params object[] args) => Rows(sql, args).Single().Values.First();

        /// <summary>The codes, types and the resource grant that the finding screens pick from.</summary>
        static void AddCodes()
        {
            // These codes are what the later asserts expect: Slip or trip stores 301, Poor
            // lighting and Unsafe act 401 and 402, Procedure not followed 501, Housekeeping 601
            // and Crew training 701.
            Exec(@"INSERT INTO TELNORO_SYS_CODE (REC_ID, SYSCODE, DESCRIPTION, TREE_LEVEL, SEQ_NO, DISABLE, REC_DELETED) VALUES
                (301, 'B1.1', 'Slip or trip', 1, 1, 0, 0), (401, 'C1.1', 'Poor lighting', 1, 1, 0, 0), (402, 'C1.2', 'Unsafe act', 1, 2, 0, 0),
                (501, 'B5.1', 'Procedure not followed', 1, 1, 0, 0), (601, 'G1.1', 'Housekeeping', 1, 1, 0, 0), (701, 'H1.1', 'Crew training', 1, 1, 0, 0)");
            // The single-letter codes M, H and D are what the defect and claim rows are later
            // looked up by.
            Exec("INSERT INTO TELNORO_REG_DEFECTS_TYPE (TYPE_CODE, TYPE_DESCRIPTION, REC_DELETED) VALUES ('M', 'Mechanical', 0)");
            Exec("INSERT INTO TELNORO_REG_DEFECTS_PRIORITY (PRIORITY_CODE, PRIORITY_DESCRIPTION, REC_DELETED) VALUES ('H', 'High', 0)");
            Exec("INSERT INTO TELNORO_REG_CLAIMS_TYPE (TYPE_CODE, TYPE_DESCRIPTION, REC_DELETED) VALUES ('D', 'Damage', 0)");
            // The grant is for TestApp.UserId; the tests that choose a Resource expect that user's
            // id in RESOURCES.
            Exec("INSERT INTO TELNORO_SEC_USER_GRANT (USERID, ELEMENTID, ACCESSRIGHTID, REC_DELETED) VALUES (@P0, 'SAFIR_2RESOURCE', 'Y', 0)", TestApp.UserId);
        }

        /// <summary>Signed in with the codes, on the findings tab, with a new finding of the type open.</summary>
        static void NewFinding(string type = null)
        {
            TestApp.StartSignedIn();
            AddCodes();
            Tap("Findings");
            Tap("New Finding");
            // With no type chosen, the screen keeps its default type, which saves into the FINDING
            // table.
            if (type != null) Choose("Finding Type", type);
        }

        /// <summary>Opens the saved finding from the list and deletes it.</summary>
        static void Delete(string row)
        {
            Tap(row);
            Tap("{f1f8}");
            Tap("Yes");
        }

        /// <summary>A PNG file of the size: its header is all the device's decoder reads.</summary>
        static string Png(int width, int height)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            // PNG stores sizes big-endian, while BitConverter gives the bytes of a little-endian
            // machine, so Reverse flips them; 800 becomes 00 00 03 20.
            byte[] size = BitConverter.GetBytes(width).Reverse().Concat(BitConverter.GetBytes(height).Reverse()).ToArray();
            File.WriteAllBytes(path, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.Concat(size).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            return path;
        }

        static string TextFile(string name, string text)
        {
            // Each file gets its own temp folder so it keeps exactly the name asked for, which the
            // app keeps as FILEPATH_ORG and checks the extension of.
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>The live documents of the saved findings, each with its file in the document cache.</summary>
        static List<Dictionary<string, object>> Documents() => Rows(@"SELECT A.DOC_ID, A.DOC_FILEEXT, A.XPATH, A.FILEPATH_ORG, B.ITEM_ID, B.ITEM_ID_2, B.CATEGORY_ID FROM TELNORO_DOCUMENT A
            INNER JOIN TELNORO_ITEMDOC B ON A.DOC_ID = B.DOC_ID WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 ORDER BY A.DOC_ID");

        /// <summary>
        /// XPATH is relative to the document cache folder; thumbnails are looked for in a
        /// Thumbnails folder beside that file.
        /// </summary>
        static string CachedFile(Dictionary<string, object> document) => Path.Combine(AppSetting.DOCUMENT_CACHE_DIRECTORY, (string)document["XPATH"]);

        // ------------------------------------------------------------------ findings list

        [Fact]
        public void FindingsList_ListsTheEventsAndOpensOne()
        {
            // The rows are in the database before the list opens, which is when it reads them.
            TestApp.StartApp();
            TestApp.SetSignedIn();
            Exec("INSERT INTO TELNORO_FINDING (FINDING_ITEM_ID, VESSEL_ID, DESCRIPTION, REC_DELETED, REC_CREATOR, REC_CREDATE) VALUES ('F01', 'V01', 'Loose handrail', 0, 'INSP01', '2026-11-02 09:00:00')");
            // RPT_REC ties the transaction row to finding F01; 3051 is also the category that a
            // photo attached to a new finding is stored under.
            Exec("INSERT INTO TELNORO_RPT_TRX (REC_ID, RPT_REC, RPT_CATEGORY_ID, CATEGORY_ID, TRANSFERRED, REC_DELETED) VALUES ('X01', 'F01', '3051', '3051', 0, 0)");
            UIActivity login = (UIActivity)Host.TopActivity;
            // The list is opened straight from the login activity, wrapped in a navigation
            // controller and then a tab controller; RunUntilIdle lets it show before the tap.
            Host.Post(() => login.StartActivity(ApplicationController.GetTabController(ApplicationController.GetNavController(new FindingOverviewController()))));
            Host.RunUntilIdle();

            // The row is matched by its full text: the kind, the creation date as day/month/year,
            // the creator's display name and the description, joined by " | ".
            Tap("Finding | 02/11/2026 | Ann Walker | - | Loose handrail");

            Assert.Contains("Finding Details", Host.Screen());
            Assert.Contains("UIEditText \"Loose handrail\"", Host.Screen());
        }

        [Fact]
        public void FindingsList_CameraStartsANewFindingWithThePhoto()
        {
            TestApp.StartSignedIn();
            Tap("Findings");

            // The mark tapped here opens the camera, which Host.Photo answers with an 800 by 600
            // PNG.
            Host.Tap(Below("New Finding", "{f030}"));
            Host.Photo(Png(800, 600));
            Fill("Description", "Corroded pipe");
            Tap("Create");

            var document = Documents().Single();
            // The one document is linked through ITEM_ID to the finding that the photo started.
            Assert.Equal(Value("SELECT FINDING_ITEM_ID FROM TELNORO_FINDING WHERE DESCRIPTION = 'Corroded pipe'"), document["ITEM_ID"]);
            Assert.True(File.Exists(CachedFile(document)));
        }

        // ------------------------------------------------------------------ finding detail, by type

        [Fact]
        public void AccidentNearMiss_IsCreatedOpenedAgainEditedAndDeleted()
        {
            NewFinding("Near Miss");
            Fill("Description", "Crew member slipped on wet deck");
            Choose("Event Code", "Slip or trip");
            Choose("Location on Board", "Deck");
            // Immediate Cause takes several items, so both causes are ticked before the closing
            // mark, giving two cause rows.
            Choose("Immediate Cause", "Poor lighting", "Unsafe act", "{f00c}");
            Choose("Responsible", "Ann Walker");
            Tap("Create");

            // The description is built from the event code, the location and the device date, such
            // as "Slip or trip @ Deck on " followed by the date as dd/MM/yyyy.
            string id = (string)Value("SELECT REC_ID FROM TELNORO_RPT_MAIN WHERE ITEM_CODE = 22 AND DESCRIPTION = @P0", "Slip or trip @ Deck on " + AppSetting.DEVICE_DATE_NOW.ToString("dd/MM/yyyy"));
            Assert.Equal(301m, Value("SELECT EVENT_CODE FROM TELNORO_RPT_EVENT WHERE RPT_REC = @P0", id));
            Assert.Equal(201m, Value("SELECT LOC_ONBOARD FROM TELNORO_RPT_EVENTDETAIL WHERE RPT_REC = @P0", id));
            // Cause items reach the report through their cause record (CAUSE_REC to REC_ID); ORDER
            // BY 1 puts 401 before 402.
            Assert.Equal(new object[] { 401m, 402m }, Rows("SELECT A.CAUSE_CODE FROM TELNORO_RPT_CAUSEITEM A INNER JOIN TELNORO_RPT_CAUSE B ON A.CAUSE_REC = B.REC_ID WHERE A.REC_DELETED = 0 AND B.RPT_REC = @P0 ORDER BY 1", id).Select(x => x["CAUSE_CODE"]));

            Tap("Near Miss |");
            Fill("Description", "Crew member slipped on the wet deck");
            // Tapping a ticked item again unticks it, so only Unsafe act stays, and the next check
            // expects 402 alone.
            Choose("Immediate Cause", "Poor lighting", "{f00c}");
            Tap("Update");

            Assert.Equal("Crew member slipped on the wet deck", Value("SELECT DESCRIPTION FROM TELNORO_RPT_EVENTDETAIL WHERE RPT_REC = @P0", id));
            Assert.Equal(402m, Value("SELECT A.CAUSE_CODE FROM TELNORO_RPT_CAUSEITEM A INNER JOIN TELNORO_RPT_CAUSE B ON A.CAUSE_REC = B.REC_ID WHERE A.REC_DELETED = 0 AND B.RPT_REC = @P0", id));

            Delete("Near Miss |");

            Assert.Equal(-1m, Value("SELECT REC_DELETED FROM TELNORO_RPT_MAIN WHERE REC_ID = @P0", id));
            // UNION ALL gathers the live rows of both tables; any one left fails the check.
            Assert.Empty(Rows("SELECT 1 FROM TELNORO_RPT_EVENTDETAIL WHERE REC_DELETED = 0 UNION ALL SELECT 1 FROM TELNORO_RPT_CAUSEITEM WHERE REC_DELETED = 0"));
        }

        [Fact]
        public void NonConformity_IsCreatedOpenedAgainEditedAndDeleted()
        {
            NewFinding("Non-Conformity");
            Fill("Description", "Garbage log not signed");
            Choose("Non-Conformity Type", "Procedure not followed");
            Choose("Event Code", "Slip or trip");
            Choose("Immediate Cause", "Unsafe act", "{f00c}");
            Fill("Corrective Action", "Log signed by the master");
            Choose("Resource", "Ann Walker");
            Choose("Responsible", "Ann Walker");
            Tap("Create");

            // CATEGORY is '1' until Major Non-Conformity is tapped, after which it is stored as
            // '2'.
            string id = (string)Value("SELECT RPT_REC FROM TELNORO_RPT_CARNC WHERE DESCRIPTION = 'Garbage log not signed' AND CATEGORY = '1' AND RESOURCES = 'INSP01'");
            Assert.Equal(501m, Value("SELECT NONCONFORMITY_CODE FROM TELNORO_RPT_MAIN WHERE ITEM_CODE = 23 AND REC_ID = @P0", id));
            // The action hangs off the CARNC row: its RPT_REC holds the CARNC REC_ID, not the
            // report id.
            Assert.Equal("Log signed by the master", Value("SELECT A.ACTION_TAKEN FROM TELNORO_RPT_VSLACTION A INNER JOIN TELNORO_RPT_CARNC B ON A.RPT_REC = B.REC_ID WHERE B.RPT_REC = @P0", id));

            Tap("Non-Conformity |");
            Tap("Major Non-Conformity");
            Fill("Corrective Action", "Log signed and checked");
            Tap("Update");

            Assert.Equal("2", Value("SELECT CATEGORY FROM TELNORO_RPT_CARNC WHERE RPT_REC = @P0", id));
            // Value fails unless exactly one live action remains, so the edit must not leave a
            // second one.
            Assert.Equal("Log signed and checked", Value("SELECT ACTION_TAKEN FROM TELNORO_RPT_VSLACTION WHERE REC_DELETED = 0"));

            Delete("Non-Conformity |");

            Assert.Equal(-1m, Value("SELECT REC_DELETED FROM TELNORO_RPT_MAIN WHERE REC_ID = @P0", id));
            Assert.Empty(Rows("SELECT 1 FROM TELNORO_RPT_CARNC WHERE REC_DELETED = 0 UNION ALL SELECT 1 FROM TELNORO_RPT_VSLACTION WHERE REC_DELETED = 0"));
        }

        [Fact]
        public void SuggestionForImprovement_IsCreatedOpenedAgainEditedAndDeleted()
        {
            NewFinding("Suggestion for Improvement");
            Fill("Description", "Add handrail lighting");
            Choose("Suggestion Code", "Housekeeping");
            Choose("Responsible", "Ann Walker");
            Tap("Create");

            string id = (string)Value("SELECT REC_ID FROM TELNORO_RPT_MAIN WHERE ITEM_CODE = 26 AND DESCRIPTION = 'Add handrail lighting'");
            Assert.Equal(601m, Value("SELECT SUGGEST_CODE FROM TELNORO_RPT_SUGGESTION WHERE RPT_REC = @P0", id));

            Tap("Suggestion for Improvement |");
            Fill("Description", "Add LED handrail lighting");
            Tap("Update");

            // The edited description is read from the remark row, which reaches the suggestion
            // through SUGGEST_REC.
            Assert.Equal("Add LED handrail lighting", Value("SELECT A.COMMENTS FROM TELNORO_RPT_SUGGESTION_REMARK A INNER JOIN TELNORO_RPT_SUGGESTION B ON A.SUGGEST_REC = B.REC_ID WHERE B.RPT_REC = @P0", id));

            Delete("Suggestion for Improvement |");

            Assert.Equal(-1m, Value("SELECT REC_DELETED FROM TELNORO_RPT_MAIN WHERE REC_ID = @P0", id));
            Assert.Empty(Rows("SELECT 1 FROM TELNORO_RPT_SUGGESTION WHERE REC_DELETED = 0 UNION ALL SELECT 1 FROM TELNORO_RPT_SUGGESTION_REMARK WHERE REC_DELETED = 0"));
        }

        [Fact]
        public void Defect_IsCreatedOpenedAgainEditedAndDeleted()
        {
            NewFinding("Defect");
            Fill("Description", "Hydraulic leak");
            Choose("Defect Type", "Mechanical");
            Fill("Place of Occurrence", "Steering gear room");
            Choose("Priority", "High");
            Tap("Create");

            // The free text sits in a separate table, keyed by DEFECT_ITEM_ID.
            string id = (string)Value("SELECT DEFECT_ITEM_ID FROM TELNORO_DEFECTS WHERE TYPE_CODE = 'M' AND PRIORITY_CODE = 'H' AND PLACE = 'Steering gear room'");
            Assert.Equal("Hydraulic leak", Value("SELECT DEFECT_FREETEXT FROM TELNORO_DEFECTS_TEXT WHERE DEFECT_ITEM_ID = @P0", id));

            Tap("Defect |");
            Fill("Description", "Hydraulic leak at the pump");
            Tap("Update");

            Assert.Equal("Hydraulic leak at the pump", Value("SELECT DEFECT_FREETEXT FROM TELNORO_DEFECTS_TEXT WHERE DEFECT_ITEM_ID = @P0", id));
            // After create and update there is exactly one audit trail row.
            Assert.Single(Rows("SELECT 1 FROM TELNORO_DEFECTS_AUDITTRAIL"));

            Delete("Defect |");

            Assert.Equal(new object[] { -1m, -1m, -1m }, Rows("SELECT REC_DELETED FROM TELNORO_DEFECTS UNION ALL SELECT REC_DELETED FROM TELNORO_DEFECTS_TEXT UNION ALL SELECT REC_DELETED FROM TELNORO_DEFECTS_AUDITTRAIL").Select(x => x["REC_DELETED"]));
        }

        [Fact]
        public void Claim_IsCreatedOpenedAgainEditedAndDeleted()
        {
            NewFinding("Claim");
            Fill("Description", "Cargo damage");
            Choose("Claim Type", "Damage");
            Fill("Place of Occurrence", "Hold 2");
            Tap("Create");

            string id = (string)Value("SELECT CLAIM_ITEM_ID FROM TELNORO_CLAIMS WHERE TYPE_CODE = 'D' AND PLACE = 'Hold 2'");
            Assert.Equal("Cargo damage", Value("SELECT CLAIM_FREETEXT FROM TELNORO_CLAIMS_TEXT WHERE CLAIM_ITEM_ID = @P0", id));

            Tap("Claim |");
            Fill("Description", "Cargo damage in hold 2");
            Tap("Update");

            Assert.Equal("Cargo damage in hold 2", Value("SELECT CLAIM_FREETEXT FROM TELNORO_CLAIMS_TEXT WHERE CLAIM_ITEM_ID = @P0", id));

            Delete("Claim |");

            // Three -1 values mean exactly one claim audit row exists, and it is marked deleted
            // with the claim and its text.
            Assert.Equal(new object[] { -1m, -1m, -1m }, Rows("SELECT REC_DELETED FROM TELNORO_CLAIMS UNION ALL SELECT REC_DELETED FROM TELNORO_CLAIMS_TEXT UNION ALL SELECT REC_DELETED FROM TELNORO_CLAIMS_AUDITTRAIL").Select(x => x["REC_DELETED"]));
        }

        [Fact]
        public void Finding_IsCreatedOpenedAgainEditedAndDeleted()
        {
            NewFinding();
            Fill("Description", "Loose handrail");
            Tap("Create");

            string id = (string)Value("SELECT FINDING_ITEM_ID FROM TELNORO_FINDING WHERE DESCRIPTION = 'Loose handrail'");

            Tap("Finding |");
            Fill("Description", "Loose handrail on the bridge wing");
            Choose("Location on Board", "Engine room");
            Tap("Update");

            Assert.Equal("Loose handrail on the bridge wing", Value("SELECT DESCRIPTION FROM TELNORO_FINDING WHERE FINDING_ITEM_ID = @P0", id));
            // Engine room is stored as the text "202" in the transaction row's LOC_ID.
            Assert.Equal("202", Value("SELECT LOC_ID FROM TELNORO_RPT_TRX WHERE RPT_REC = @P0", id));

            // Deleting a finding rests on the report-event grant, not on the audit/inspection one.
            AppSetting.IS_REPORT_AU_IA_GRANTED = 11;
            Delete("Finding |");

            Assert.Equal(new object[] { -1m, -1m }, Rows("SELECT REC_DELETED FROM TELNORO_FINDING UNION ALL SELECT REC_DELETED FROM TELNORO_RPT_TRX").Select(x => x["REC_DELETED"]));
        }

        [Fact]
        public void AMissingMandatoryField_IsRefusedWithTheAppsMessage_ForEachType()
        {
            NewFinding();
            var types = new Dictionary<string, string>
            {
                ["Accident/Incident"] = "Please select Event Code",
                ["Non-Conformity"] = "Please select Non-Conformity Type",
                ["Suggestion for Improvement"] = "Please select Suggestion Code",
                ["Defect"] = "Please select Defect Type",
                ["Claim"] = "Please select Claim Type",
            };

            // One unsaved screen is reused: each pass switches the type, fills only the
            // description and taps Create, which must show that type's message; OK closes the
            // alert and leaves the screen for the next type.
            foreach (var type in types)
            {
                Choose("Finding Type", type.Key);
                Fill("Description", "Something is wrong");
                Tap("Create");
                Assert.Contains(type.Value, Host.Screen());
                Tap("OK");
            }

            // No report, defect or claim row, deleted or not, may exist after the refused
            // attempts.
            Assert.Empty(Rows("SELECT 1 FROM TELNORO_RPT_MAIN UNION ALL SELECT 1 FROM TELNORO_DEFECTS UNION ALL SELECT 1 FROM TELNORO_CLAIMS"));
        }

        // ------------------------------------------------------------------ actions

        [Fact]
        public void CorrectiveAction_IsAddedEditedAndDeletedFromAFinding()
        {
            NewFinding("Accident/Incident");
            Fill("Description", "Crew member slipped on wet deck");
            Choose("Event Code", "Slip or trip");
            Choose("Immediate Cause", "Poor lighting", "{f00c}");
            Choose("Responsible", "Ann Walker");
            // The mark below Corrective Action opens the action's own screen, whose Description
            // and Resource fields are then the nearest below those labels.
            Host.Tap(Below("Corrective Action", "{f055}"));
            Fill("Description", "Non-slip mats laid");
            Choose("Resource", "Ann Walker");
            // The first Create closes the action screen; the second saves the report.
            Tap("Create");
            Tap("Create");

            string id = (string)Value("SELECT REC_ID FROM TELNORO_RPT_MAIN WHERE ITEM_CODE = 21");
            Assert.Equal("INSP01", Value("SELECT RESOURCES FROM TELNORO_RPT_VSLACTION WHERE ACTION_TAKEN = 'Non-slip mats laid' AND RPT_REC = @P0", id));

            Tap("Accident/Incident |");
            // Each Update saves one level: first the action, then the finding.
            Tap("Non-slip mats laid |");
            Fill("Description", "Non-slip mats laid on deck");
            Tap("Update");
            Tap("Update");

            Assert.Equal("Non-slip mats laid on deck", Value("SELECT ACTION_TAKEN FROM TELNORO_RPT_VSLACTION WHERE REC_DELETED = 0 AND RPT_REC = @P0", id));

            Tap("Accident/Incident |");
            // Here the action is removed from its row in the finding without opening it; the
            // finding's Update follows before the row is checked.
            Host.Tap(Below("Non-slip mats laid on deck", "{f2ed}"));
            Tap("Yes");
            Tap("Update");

            // With no filter, Value proves that only one action row ever existed, so the earlier
            // edit changed it in place.
            Assert.Equal(-1m, Value("SELECT REC_DELETED FROM TELNORO_RPT_VSLACTION"));
        }

        [Fact]
        public void ImprovementAction_IsAddedEditedAndDeletedFromAFinding()
        {
            NewFinding("Suggestion for Improvement");
            Fill("Description", "Add handrail lighting");
            Choose("Suggestion Code", "Housekeeping");
            Choose("Responsible", "Ann Walker");
            Host.Tap(Below("Improvement Action", "{f055}"));
            Fill("Description", "Order LED strips");
            Choose("Improvement Action Code", "Crew training");
            Choose("Responsible", "Ann Walker");
            Tap("Create");
            Tap("Create");

            string id = (string)Value("SELECT REC_ID FROM TELNORO_RPT_MAIN WHERE ITEM_CODE = 26");
            // USER_ID holds the id of the user chosen as Responsible.
            Assert.Equal(701m, Value("SELECT ACTION_CODE FROM TELNORO_RPT_MAINACTION WHERE DESCRIPTION = 'Order LED strips' AND USER_ID = 'INSP01' AND RPT_REC = @P0", id));

            Tap("Suggestion for Improvement |");
            Tap("Order LED strips |");
            Fill("Description", "Order LED strips now");
            Tap("Update");
            Tap("Update");

            Assert.Equal("Order LED strips now", Value("SELECT DESCRIPTION FROM TELNORO_RPT_MAINACTION WHERE REC_DELETED = 0 AND RPT_REC = @P0", id));

            Tap("Suggestion for Improvement |");
            Tap("Order LED strips now |");
            // This action is opened first and deleted from inside it.
            Tap("{f1f8}");
            Tap("Yes");
            Tap("Update");

            Assert.Equal(-1m, Value("SELECT REC_DELETED FROM TELNORO_RPT_MAINACTION"));
        }

        // ------------------------------------------------------------------ attachments

        [Fact]
        public void Photo_IsAttachedFromTheCamera()
        {
            NewFinding();
            Fill("Description", "Corroded pipe");

            Host.Tap(Below("Description", "{f030}"));
            Host.Photo(Png(800, 600));
            Tap("Create");

            var document = Documents().Single();
            Assert.Equal(".png", document["DOC_FILEEXT"]);
            Assert.Equal("3051", document["CATEGORY_ID"]);
            Assert.True(File.Exists(CachedFile(document)));
            // For the 800 by 600 photo, three JPEG thumbnails of 240x180, 360x270 and 480x360 keep
            // its 4:3 ratio.
            Assert.Equal(new[] { "240x180.jpg", "360x270.jpg", "480x360.jpg" }, Directory.GetFiles(Path.Combine(Path.GetDirectoryName(CachedFile(document)), "Thumbnails")).Select(Path.GetFileName).Order());
        }

        [Fact]
        public void File_IsAttachedFromThePicker()
        {
            NewFinding();
            Fill("Description", "Corroded pipe");

            Host.Tap(Below("Description", "{f0c6}"));
            // The picker is answered with the temp file's path, so survey.txt is the name the app
            // keeps.
            Host.Pick(TextFile("survey.txt", "Wall thickness 4 mm"));
            Tap("Create");

            var document = Documents().Single();
            Assert.Equal("survey.txt", document["FILEPATH_ORG"]);
            Assert.Equal("Wall thickness 4 mm", File.ReadAllText(CachedFile(document)));
        }

        [Fact]
        public void AudioRecording_IsAttachedFromTheRecorder()
        {
            NewFinding();
            Fill("Description", "Noise from the pump");

            // The first press asks for the microphone; the second, held, records.
            Host.LongTap(Below("Description", "{f130}"));
            Host.LongTap(Below("Description", "{f130}"));
            Tap("Create");

            var document = Documents().Single();
            Assert.Equal(".m4a", document["DOC_FILEEXT"]);
            Assert.True(File.Exists(CachedFile(document)));
        }

        [Fact]
        public void AFileOfARefusedExtensionOrSize_IsRefusedWithTheAppsMessage()
        {
            NewFinding();
            Fill("Description", "Corroded pipe");
            string big = Path.Combine(Directory.CreateTempSubdirectory().FullName, "log.txt");
            // The test rows configure INSAPP_DOC_FILESIZE as 5000 kilobytes.
            using (FileStream file = File.Create(big)) file.SetLength(5000000 + 1);

            Host.Tap(Below("Description", "{f0c6}"));
            Host.Pick(TextFile("archive.zip", "PK"));
            Assert.Contains(".zip is not support", Host.Screen());
            Tap("OK");
            Host.Tap(Below("Description", "{f0c6}"));
            Host.Pick(big);
            // The limit refuses 5000001 bytes and names both sizes; exactly 5000000 is accepted
            // next.
            Assert.Contains("File length limit exceeded (5000001 > 5000000)", Host.Screen());
            Tap("OK");
            using (FileStream file = File.OpenWrite(big)) file.SetLength(5000000);
            Host.Tap(Below("Description", "{f0c6}"));
            Host.Pick(big);
            Tap("Create");

            // Deleting the source first means the size read is that of the cached copy.
            File.Delete(big);
            Assert.Equal(5000000, new FileInfo(CachedFile(Documents().Single())).Length);
        }

        [Fact]
        public void MediaPreview_ShowsSharesAndRemovesAnAttachment()
        {
            NewFinding();
            Fill("Description", "Corroded pipe");
            Host.Tap(Below("Description", "{f030}"));
            Host.Photo(Png(800, 600));
            Host.Tap(Below("Description", "{f0c6}"));
            Host.Pick(TextFile("survey.txt", "Wall thickness 4 mm"));
            Tap("Create");
            // The photo's row is kept to check its removal; the text file's document is the one
            // expected to remain.
            var photo = Documents().Single(x => (string)x["DOC_FILEEXT"] == ".png");
            Tap("Finding |");

            // The first attachment tile below Description is tapped and shown as selected.
            Host.Tap(Below("Description", "ConstraintLayout [tap]"));
            // Two lines after the selected tile come the tappable marks {f064} and then {f044}, in
            // that order.
            Assert.Matches(@"ConstraintLayout \[tap\] \(selected\)\n.*\n.*\{f064\}"" \[tap\]\n.*\{f044\}"" \[tap\]\n", Host.Screen());
            Assert.Contains("File is not supported", Host.Screen());
            Tap("{f064}");
            Assert.Matches(@"SEND content://.*\.png \(image/\*\)", Host.Screen());
            // The selected attachment is removed and confirmed; Back returns to the finding, and
            // its Update stores the removal.
            Tap("{f1f8}");
            Tap("Yes");
            Host.Back();
            Tap("Update");

            // The photo's row is marked deleted, and its cached file is gone from disk.
            Assert.Equal(".txt", Documents().Single()["DOC_FILEEXT"]);
            Assert.Equal(-1m, Value("SELECT REC_DELETED FROM TELNORO_DOCUMENT WHERE DOC_ID = @P0", photo["DOC_ID"]));
            Assert.False(File.Exists(CachedFile(photo)));
        }

        [Fact]
        public void ImageEditor_SavesTheEditedPhotoBackInPlaceOfTheOriginal()
        {
            NewFinding();
            Fill("Description", "Corroded pipe");
            Host.Tap(Below("Description", "{f030}"));
            Host.Photo(Png(800, 600));
            Tap("Create");
            var original = Documents().Single();
            Tap("Finding |");

            Host.Tap(Below("Description", "ConstraintLayout [tap]"));
            // The editor opens on the photo; its own Save item saves it even though no edit was
            // made.
            Tap("{f044}");
            Tap("Save");
            Host.Back();
            Tap("Update");

            var edited = Documents().Single();
            // The saved image is a new document whose ITEM_ID_2 holds the original's DOC_ID, and
            // the original is marked deleted.
            Assert.Equal(original["DOC_ID"], edited["ITEM_ID_2"]);
            Assert.True(File.Exists(CachedFile(edited)));
            Assert.Equal(-1m, Value("SELECT REC_DELETED FROM TELNORO_DOCUMENT WHERE DOC_ID = @P0", original["DOC_ID"]));
        }
    }
}
