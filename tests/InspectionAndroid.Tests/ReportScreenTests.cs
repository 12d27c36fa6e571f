/*
 * Drives the report screens through the test host: each test starts the app signed in, writes its
 * rows straight into the SQLite database with Sql, then taps and types by visible text and checks
 * either the screen dump or the rows the screens wrote. AddAudit writes the three linked rows an
 * audit needs: the main row, the audit row and the checklist group. The last two take the report
 * id with A and G appended, so lookups such as Answer depend on that naming. OpenChecklist must
 * run before ShowItems to reach the item rows. The PDF test reads back the file named in the
 * host's view intent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Framework.Core.UIKit;
using InspectionAndroid.Controllers;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using Xunit;
using static InspectionAndroid.Tests.TestScreen;

namespace InspectionAndroid.Tests
{
    // The report jobs behind the login: home, the reports list, report detail, the
    // checklist with its item screens, and the PDF export, each used through the screen.
    public class ReportScreenTests
    {
        /// <summary>
        /// Text form of the DateTime that AddAudit builds, in the dd/MM/yyyy shape used in titles
        /// and list rows; the two must agree or the title checks fail.
        /// </summary>
        const string Date = "05/01/2026";

        static void Sql(string command, params object[] values) => AppSetting.TELNORO_SQLITE.ExecuteNonQuery(command, values);

        /// <summary>
        /// ToList materialises the rows so tests can call Count or Single, and Single throws on
        /// zero or several rows, which doubles as an assertion.
        /// </summary>
        static List<Dictionary<string, object>> Rows(string query, params object[] values) => AppSetting.TELNORO_SQLITE.ExecuteQuery(query, values).ToList();

        /// <summary>
        /// Column values come back as object, so they are converted before comparing; the tests
        /// read -1 as a set flag, as with COMPLIANCE after a Compliance tap or REC_DELETED after a
        /// delete.
        /// </summary>
        static int Int(object value) => Convert.ToInt32(value);

        /// <summary>An open internal audit of type 101 on template T01, inspected by I01 at the port, dated 5 January 2026.</summary>
        static void AddAudit(string id, string port, string port_name)
        {
            // REC_CREDATE and both audit dates get this one value.
            DateTime date = new DateTime(2026, 1, 5);
            // DESCRIPTION is the title the screens show, in the same type @ port name on date
            // shape the create screen writes; ITEM_CODE 28 and INVOLVE_INTERNAL -1 are the values
            // creating an internal audit is expected to store.
            Sql("INSERT INTO TELNORO_RPT_MAIN (REC_ID, DESCRIPTION, VESSEL_ID, ITEM_CODE, STATUS_CODE, INVOLVE_INTERNAL, INVOLVE_EXTERNAL, REC_DELETED, REC_CREDATE) VALUES (@P0, @P1, 'V01', 28, '1', -1, 0, 0, @P2)", id, $"Internal ISM audit @ {port_name} on {Date}", date);
            // Linked to the main row by RPT_REC; AUIS_PORT takes the port code, not the name.
            Sql("INSERT INTO TELNORO_RPT_AUDIT_INSPECT (REC_ID, RPT_REC, AUDITINSPECT_CODE, AUDITINSPECT_DATE_FROM, AUDITINSPECT_DATE_TO, AUIS_PORT, AUIS_INSPECTOR, REC_DELETED) VALUES (@P0, @P1, 101, @P2, @P2, @P3, 'I01', 0)", id + "A", id, date, port);
            // Answer looks items up by group 'R1G', so it only works for an audit added as R1.
            Sql("INSERT INTO TELNORO_RPT_VETTING_CHECKLISTGRP (REC_ID, RPT_REC, SELFASS_CHECKLIST, VETTING_CHECKLIST, CHECKLISTTMPL_RECID, REC_DELETED) VALUES (@P0, @P1, 0, 1, 'T01', 0)", id + "G", id);
        }

        /// <summary>TestApp.StartSignedIn, with the test's rows written before the tabs of the login open.</summary>
        static void StartSignedIn(Action rows)
        {
            TestApp.StartApp();
            // The rows run after StartApp and before sign-in, so they exist before the tabs open
            // and the home screen first reads its lists.
            rows();
            TestApp.SetSignedIn();
            // The tab controller is started from the login activity on the host's UI queue.
            UIActivity login = (UIActivity)Host.TopActivity;
            Host.Post(() => login.StartActivity(ApplicationController.GetTabController(
                ApplicationController.GetNavController(new HomeController()),
                ApplicationController.GetNavController(new FindingOverviewController()),
                ApplicationController.GetNavController(new ReportOverviewController()))));
            // Lets the posted start and the first layout finish before the test reads the screen.
            Host.RunUntilIdle();
        }

        /// <summary>Taps the input under a field's title.</summary>
        static void TapField(string title) => Host.Tap(Line(title) + 1);

        /// <summary>
        /// As with TapField, the input sits on the line after its title in the screen dump.
        /// </summary>
        static void TypeField(string title, string text) => Host.Type(Line(title) + 1, text);

        /// <summary>Audit R1 at Rotterdam, opened from the reports list on its checklist.</summary>
        static void OpenChecklist()
        {
            TestApp.StartSignedIn();
            // Written after sign-in but before the Audit/Inspection tab is tapped, so the list
            // reads it when it opens.
            AddAudit("R1", "NLRTM", "Rotterdam");
            Tap("{f2c1} | Audit/Inspection");
            Tap("Rotterdam");
            // Waiting for this tab confirms the report's checklist screen has opened.
            WaitFor("By Checklist");
        }

        /// <summary>The checklist tree down to the items of template T01's section.</summary>
        static void ShowItems()
        {
            // Each tap expands one tree level: template, then Deck, then Hull. The trailing ' |'
            // pins each match to the group's row.
            Tap("By Checklist");
            Tap("Hull and deck checklist");
            Tap("Deck |");
            Tap("Hull |");
        }

        /// <summary>
        /// Single fails unless exactly one live answer row exists for the item, so a duplicate
        /// write also fails the test.
        /// </summary>
        static Dictionary<string, object> Answer(string template_item) =>
            Rows("SELECT * FROM TELNORO_RPT_VETTING_CHECKLIST WHERE VETTCHECKLISTGRP_RECID = 'R1G' AND CHECKLISTTMPL_ITEM_RECID = @P0 AND REC_DELETED = 0", template_item).Single();

        [Fact]
        public void Home_ListsOpenReportsAndEvents_AndItsButtonsLeadWhereTheCodeSays()
        {
            // Rows go in through the callback, so the home screen shows them on its first load.
            StartSignedIn(() =>
            {
                AddAudit("R1", "NLRTM", "Rotterdam");
                // A finding with its transfer row X1; the test only expects its description on the
                // home screen.
                Sql("INSERT INTO TELNORO_FINDING (FINDING_ITEM_ID, VESSEL_ID, DESCRIPTION, RPT_CATEGORY_ID, CATEGORY_ID, REC_DELETED, REC_CREATOR, REC_CREDATE) VALUES ('F1', 'V01', 'Loose handrail on deck', '3051', '3051', 0, 'INSP01', @P0)", new DateTime(2026, 1, 6));
                Sql("INSERT INTO TELNORO_RPT_TRX (REC_ID, RPT_REC, RPT_CATEGORY_ID, CATEGORY_ID, TRANSFERRED, REC_DELETED) VALUES ('X1', 'F1', '3051', '3051', 0, 0)");
            });

            // 0/2 agrees with T01's two template items, none answered, and 0 Findings with no
            // finding tied to R1.
            Assert.Contains("Internal ISM audit | " + Date + " | Rotterdam | Ben Harper | 0 Findings | 0/2", Host.Screen());
            Assert.Contains("Loose handrail on deck", Host.Screen());
            // Each pair taps a control and waits for text of the screen it should open. Back then
            // returns home, and waiting for Report Summary confirms that before the next pair.
            foreach (var (go, screen) in new[] { ("Rotterdam", "By Checklist"), ("Loose handrail", "Finding Details"), ("New Finding", "Finding Details"),
                ("New Audit/Inspection", "Create"), ("{f0c9}", "More Options"), ("MV Test Carrier", "ship.db") })
            {
                Tap(go);
                WaitFor(screen);
                Host.Back();
                WaitFor("Report Summary");
            }
            // A long tap opens the report in edit mode, which the Update button shows.
            Host.LongTap(Line("Rotterdam"));
            Assert.Contains("Audit/Inspection Details", Host.Screen());
            Assert.Contains("Update", Host.Screen());
            Host.Back();
            Tap("Sync");
            Assert.Contains("Server Connection", Host.Screen());
        }

        [Fact]
        public void ReportOverview_ListsTheReports_AndTheSearchNarrowsThemAsTextIsTyped()
        {
            TestApp.StartSignedIn();
            AddAudit("R1", "NLRTM", "Rotterdam");
            AddAudit("R2", "SGSIN", "Singapore");

            // The search filters as text is typed, so the test waits for Rotterdam to go rather
            // than asserting at once.
            Tap("{f2c1} | Audit/Inspection");
            Assert.Contains("Rotterdam | Ben Harper", Host.Screen());
            Assert.Contains("Singapore | Ben Harper", Host.Screen());
            // 'sing' is lower case while the row shows Singapore, so the filter is expected to
            // ignore case.
            Type("Search", "sing");

            WaitFor("Rotterdam", present: false);
            Assert.Contains("Singapore | Ben Harper", Host.Screen());
        }

        /// <summary>
        /// The date field opens a dialog whose input carries the yyyy-MM-dd hint; the date is typed
        /// there and confirmed with OK.
        /// </summary>
        static void PickDate(string field, string date)
        {
            TapField(field);
            Host.Type(Line("[type yyyy-MM-dd]"), date);
            Tap("OK");
        }

        /// <summary>
        /// Fills every mandatory picker of the new report screen, then taps Create; description and
        /// the dates are left to the screen's defaults when null.
        /// </summary>
        static void CreateReport(string kind, string type, string port, string description = null, string from = null, string to = null)
        {
            // Labels follow the kind: Internal Audit gives Audit Type, Port of Audit and Auditor,
            // while External Inspection gives the Inspection wording.
            bool audit = kind.EndsWith("Audit");
            Tap("New Audit/Inspection");
            TapField("Report Type");
            Tap(kind);
            TapField(audit ? "Audit Type" : "Inspection Type");
            Tap(type);
            TapField("Checklist Name");
            Tap("Hull and deck checklist");
            TapField(audit ? "Port of Audit" : "Port of Inspection");
            Tap(port);
            TapField(audit ? "Auditor" : "Inspector");
            Tap("Ben Harper");
            if (description != null) TypeField("Description", description);
            if (from != null) PickDate("Date From", from);
            if (to != null) PickDate("Date To", to);
            Tap("Create");
        }

        [Fact]
        public void ReportDetail_CreatesAnAuditAndAnInspectionWithItsPickers()
        {
            TestApp.StartSignedIn();

            CreateReport("Internal Audit", "Internal ISM audit", "Rotterdam", "Yearly ISM audit", "2026-01-05", "2026-01-07");
            // No dates are given, so the inspection's expected title and list row use today's
            // date.
            CreateReport("External Inspection", "Port state inspection", "Singapore");

            // Joins each report to its audit row and counts the checklist rows made for T01. ORDER
            // BY ITEM_CODE DESC puts the audit (28) before the inspection (25).
            var reports = Rows(@"SELECT M.REC_ID, M.DESCRIPTION AS TITLE, M.ITEM_CODE, M.INVOLVE_INTERNAL, M.RESPONSIBLE, A.AUDITINSPECT_CODE, A.AUDITINSPECT_DATE_FROM, A.AUDITINSPECT_DATE_TO, A.AUIS_PORT, A.AUIS_INSPECTOR, A.DESCRIPTION,
                (SELECT COUNT(*) FROM TELNORO_RPT_VETTING_CHECKLIST C JOIN TELNORO_RPT_VETTING_CHECKLISTGRP G ON C.VETTCHECKLISTGRP_RECID = G.REC_ID WHERE G.RPT_REC = M.REC_ID AND G.CHECKLISTTMPL_RECID = 'T01') AS ITEMS
                FROM TELNORO_RPT_MAIN M JOIN TELNORO_RPT_AUDIT_INSPECT A ON A.RPT_REC = M.REC_ID WHERE M.REC_DELETED = 0 ORDER BY M.ITEM_CODE DESC");
            Assert.Equal(2, reports.Count);
            string today = DateTime.Today.ToString("dd/MM/yyyy");
            // RESPONSIBLE is expected to hold the signed-in user's id, and ITEMS 2 shows that
            // creation copies T01's two items into answer rows.
            Assert.Equal(("Internal ISM audit @ Rotterdam on " + Date, 28, -1, 101, "NLRTM", "I01", "Yearly ISM audit", "INSP01", 2),
                ((string)reports[0]["TITLE"], Int(reports[0]["ITEM_CODE"]), Int(reports[0]["INVOLVE_INTERNAL"]), Int(reports[0]["AUDITINSPECT_CODE"]), (string)reports[0]["AUIS_PORT"], (string)reports[0]["AUIS_INSPECTOR"], (string)reports[0]["DESCRIPTION"], (string)reports[0]["RESPONSIBLE"], Int(reports[0]["ITEMS"])));
            Assert.Equal((new DateTime(2026, 1, 5), new DateTime(2026, 1, 7)), ((DateTime)reports[0]["AUDITINSPECT_DATE_FROM"], (DateTime)reports[0]["AUDITINSPECT_DATE_TO"]));
            // The inspection wording gives 25, 0 and 102 where the audit has 28, -1 and 101.
            Assert.Equal(("Port state inspection @ Singapore on " + today, 25, 0, 102, "SGSIN", "I01", 2),
                ((string)reports[1]["TITLE"], Int(reports[1]["ITEM_CODE"]), Int(reports[1]["INVOLVE_INTERNAL"]), Int(reports[1]["AUDITINSPECT_CODE"]), (string)reports[1]["AUIS_PORT"], (string)reports[1]["AUIS_INSPECTOR"], Int(reports[1]["ITEMS"])));
            Assert.Contains("Port state inspection | " + today + " | Singapore | Ben Harper", Host.Screen());
        }

        [Fact]
        public void ReportDetail_EditsAndDeletesAReport()
        {
            TestApp.StartSignedIn();
            AddAudit("R1", "NLRTM", "Rotterdam");
            Tap("{f2c1} | Audit/Inspection");

            // Changing the port also rewrites the port part of the title, as the check below
            // shows.
            Host.LongTap(Line("Rotterdam"));
            TapField("Port of Audit");
            Tap("Singapore");
            TypeField("Description", "Second visit");
            Tap("Update");

            var report = Rows("SELECT M.DESCRIPTION AS TITLE, A.AUIS_PORT, A.DESCRIPTION FROM TELNORO_RPT_MAIN M JOIN TELNORO_RPT_AUDIT_INSPECT A ON A.RPT_REC = M.REC_ID WHERE M.REC_ID = 'R1'").Single();
            Assert.Equal(("Internal ISM audit @ Singapore on " + Date, "SGSIN", "Second visit"), ((string)report["TITLE"], (string)report["AUIS_PORT"], (string)report["DESCRIPTION"]));

            // The list row now shows the new port, so the same report is found by it.
            Host.LongTap(Line("Singapore"));
            // This button leads to a confirmation; only Yes deletes.
            Tap("{f1f8}");
            Assert.Contains("Do you want to continue?", Host.Screen());
            Tap("Yes");

            // Deletion is soft: the main and audit rows both stay, with REC_DELETED set to -1.
            Assert.Equal(-1, Int(Rows("SELECT REC_DELETED FROM TELNORO_RPT_MAIN WHERE REC_ID = 'R1'").Single()["REC_DELETED"]));
            Assert.Equal(-1, Int(Rows("SELECT REC_DELETED FROM TELNORO_RPT_AUDIT_INSPECT WHERE RPT_REC = 'R1'").Single()["REC_DELETED"]));
            Assert.DoesNotContain("Singapore", Host.Screen());
        }

        [Fact]
        public void ReportDetail_RefusesAMissingMandatoryFieldAndADateToBeforeTheDateFrom()
        {
            TestApp.StartSignedIn();
            Tap("New Audit/Inspection");
            TapField("Audit Type");
            Tap("Internal ISM audit");

            // Create before a checklist is chosen stops at that field's alert.
            Tap("Create");
            Assert.Contains("Please select Checklist Name", Host.Screen());
            Tap("OK");
            TapField("Checklist Name");
            Tap("Hull and deck checklist");
            TapField("Port of Audit");
            Tap("Rotterdam");
            TapField("Auditor");
            Tap("Ben Harper");
            // A Date To this early falls before the Date From left at its default, so the range
            // check fires.
            PickDate("Date To", "2020-01-01");
            Tap("Create");
            Assert.Contains("To Date cannot be before From Date", Host.Screen());

            // Neither refused Create wrote a report row.
            Assert.Empty(Rows("SELECT REC_ID FROM TELNORO_RPT_MAIN"));
        }

        [Fact]
        public void Checklist_ShowsTheOverviewPie_TheChecklistTree_AndTheHashtags()
        {
            OpenChecklist();

            // With no answers, both items count as Not Completed, which makes the pie 100% Not
            // Completed.
            foreach (string row in new[] { "Compliance | 0", "Non-Conformity | 0", "Not Completed | 2", "All Items | 2", "Not Completed: 100%" })
                Assert.Contains(row, Host.Screen());
            ShowItems();
            Assert.Contains("1.1.1 | Hull plating free of corrosion", Host.Screen());
            Assert.Contains("1.1.2 | Mooring lines in good order", Host.Screen());
            // By Label groups items by hashtag; #mooring has one item, none answered.
            Tap("By Label");
            Assert.Contains("#mooring | 0/1", Host.Screen());
            // Opening #hull lists only its own items, so the mooring item is gone.
            Tap("#hull |");
            Assert.Contains("1.1.1 | Hull plating free of corrosion", Host.Screen());
            Assert.DoesNotContain("Mooring lines", Host.Screen());
        }

        [Fact]
        public void Checklist_QuickCategory_SavesTheItemsAnswer()
        {
            OpenChecklist();
            ShowItems();

            // A long tap on an item offers the quick category choice.
            Host.LongTap(Line("1.1.1"));
            Tap("Compliance");

            // Compliance is stored as COMPLIANCE -1 with NOT_APPLICABLE 0.
            Assert.Equal((-1, 0), (Int(Answer("TI01")["COMPLIANCE"]), Int(Answer("TI01")["NOT_APPLICABLE"])));
            Assert.Contains("1.1.1 | Compliance | Hull plating", Host.Screen());
            // The overview recounts with the new answer, giving one Compliance.
            Tap("Overview");
            Assert.Contains("Compliance | 1", Host.Screen());
        }

        [Fact]
        public void Checklist_FilterScreen_NarrowsTheTree()
        {
            OpenChecklist();
            // Marks TI01 compliant while the screen is open. The list is then left and the report
            // reopened, so the checklist reloads with the new row.
            Sql("INSERT INTO TELNORO_RPT_VETTING_CHECKLIST (REC_ID, VETTCHECKLISTGRP_RECID, CHECKLISTTMPL_ITEM_RECID, COMPLIANCE, NOT_APPLICABLE, NC, OBS, DEF, NOT_SEEN, REC_DELETED) VALUES ('C1', 'R1G', 'TI01', -1, 0, 0, 0, 0, 0, 0)");
            Host.Back();
            Tap("Rotterdam");
            Tap("By Checklist");

            // {f0b0} opens the filter screen and {f00c} applies it; keeping Not Completed leaves
            // only 1.1.2, since 1.1.1 is now answered.
            Tap("{f0b0}");
            Tap("Not Completed");
            Tap("{f00c}");

            Assert.Contains("Advanced Search", Host.Screen());
            Assert.Contains("1.1.2 | Mooring lines in good order", Host.Screen());
            Assert.DoesNotContain("1.1.1", Host.Screen());
            // 'hull' matches no remaining item, so 1.1.2 goes. The box is then found by its typed
            // text, and 'mooring' brings the item back.
            Type("Search", "hull");
            WaitFor("1.1.2", present: false);
            Type("hull", "mooring");
            WaitFor("1.1.2 | Mooring lines in good order");
        }

        [Fact]
        public void ItemDetail_SetsCategoryAndFields_MovesToNextAndPrevious_AndUpdates()
        {
            OpenChecklist();
            ShowItems();

            Tap("1.1.1");
            TapField("Category");
            Tap("Non-Conformity");
            TypeField("Description", "Rust on port side");
            TypeField("Corrective Action", "Chip and paint");
            // {f138} moves to the next item and {f137} back. The first item's unsaved edits are
            // still shown on return, and one Update saves both items.
            Tap("{f138}");
            Assert.Contains("Mooring lines in good order", Host.Screen());
            // N/S is expected to set NOT_SEEN on TI02.
            Tap("N/S");
            Tap("{f137}");
            Assert.Contains("Rust on port side", Host.Screen());
            Tap("Update");

            // The description lands in the answer row's COMMENTS, and the corrective action in a
            // TRX row keyed by the answer's REC_ID.
            Assert.Equal((-1, "Rust on port side"), (Int(Answer("TI01")["NC"]), (string)Answer("TI01")["COMMENTS"]));
            Assert.Equal(-1, Int(Answer("TI02")["NOT_SEEN"]));
            Assert.Equal("Chip and paint", (string)Rows("SELECT ACTION_TAKEN FROM TELNORO_RPT_VETTING_CHECKLIST_TRX WHERE RPT_REC = @P0", Answer("TI01")["REC_ID"]).Single()["ACTION_TAKEN"]);
            Assert.Contains("1.1.1 | Non-Conformity | Hull plating", Host.Screen());
        }

        [Fact]
        public void ItemInfo_ShowsTheTemplateItem_FromTheTreeAndFromTheItemDetail()
        {
            OpenChecklist();
            ShowItems();

            // The line after an item's number is its info button.
            Host.Tap(Line("1.1.1") + 1);
            // The breadcrumb joins template, section and group with '  /  '.
            foreach (string text in new[] { "Checklist Item Info", "Hull and deck checklist  /  Deck  /  Hull", "Hull plating free of corrosion", "#hull" })
                Assert.Contains(text, Host.Screen());
            Host.Back();
            Tap("1.1.2");
            Tap("Info");
            Assert.Contains("Checklist Item Info", Host.Screen());
            Assert.Contains("#mooring", Host.Screen());
        }

        [Fact]
        public void NewLooseItem_IsSavedAsANonConformityOfTheReport()
        {
            OpenChecklist();

            // {f067} opens a new loose item, not tied to a template item.
            Tap("{f067}");
            TypeField("Description", "Broken railing");
            Tap("Create");

            // The loose item is stored as a CARNC row of the report numbered 1, with a TRX row
            // whose ROOT_REC is the report.
            var nc = Rows("SELECT REC_ID, SEQ_NUMBER, DESCRIPTION FROM TELNORO_RPT_CARNC WHERE RPT_REC = 'R1'").Single();
            Assert.Equal((1, "Broken railing"), (Int(nc["SEQ_NUMBER"]), (string)nc["DESCRIPTION"]));
            Assert.Equal("R1", (string)Rows("SELECT ROOT_REC FROM TELNORO_RPT_VETTING_CHECKLIST_TRX WHERE RPT_REC = @P0", nc["REC_ID"]).Single()["ROOT_REC"]);
            Tap("By Checklist");
            // It shows under a New Item group, named by its sequence number.
            Tap("New Item |");
            Assert.Contains("New Item 1 | Non-Conformity | Broken railing", Host.Screen());
        }

        /// <summary>
        /// Collects the text of every string operand on every page, one per line. Strings sit
        /// inside operators and nested sequences, so the walk recurses. Text drawn in separate
        /// pieces lands on separate lines, so a check only matches within one piece.
        /// </summary>
        static string PdfText(PdfDocument document)
        {
            var text = new StringBuilder();
            void Collect(CObject item)
            {
                if (item is CString s) text.AppendLine(s.Value);
                else if (item is COperator op) foreach (var operand in op.Operands) Collect(operand);
                else if (item is CSequence sequence) foreach (var element in sequence) Collect(element);
            }
            foreach (PdfPage page in document.Pages) Collect(ContentReader.ReadContent(page));
            return text.ToString();
        }

        [Fact]
        public void PdfExport_MakesTheReportsPdf_WithItsItemsAndPhotoAppendix_AndSendsTheViewIntent()
        {
            OpenChecklist();
            ShowItems();
            // Written to disk so Host.Photo can hand this file back as the camera's result.
            string photo = Path.Combine(AppSetting.ROOT_DIRECTORY, "hull.png");
            File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
            Tap("1.1.1");
            // {f030} takes a photo and Host.Photo answers it; two are added to 1.1.1 before Update
            // saves them.
            Tap("{f030}");
            Host.Photo(photo);
            Tap("{f030}");
            Host.Photo(photo);
            Tap("Update");

            // Export opens the options and {f00c} confirms; the wait is on the view intent's MIME
            // type in the events.
            Tap("Export");
            Tap("{f00c}");
            WaitFor("(application/pdf)");

            // The intent's content URI ends in the file's folder under the app's temp folder and its name.
            string[] sent = Uri.UnescapeDataString(Host.Events.Single(x => x.StartsWith("opened outside the app: VIEW content://")).Replace(" (application/pdf)", "")).Split('/');
            // The name is the report title with spaces and slashes turned into underscores, plus
            // .pdf.
            Assert.Equal("Internal_ISM_audit_@_Rotterdam_on_05_01_2026.pdf", sent[^1]);
            using PdfDocument pdf = PdfReader.Open(Path.Combine(AppSetting.TEMP_DIRECTORY, sent[^2], sent[^1]), PdfDocumentOpenMode.Import);
            string text = PdfText(pdf);
            // Three pages are expected for the two items and the photo appendix.
            Assert.Equal(3, pdf.PageCount);
            foreach (string line in new[] { "Audit Report", "Vessel / Ext. Loc: MV Test Carrier", "Not Completed 2", "Hull plating free of corrosion", "Mooring lines in good order", "Appendix" })
                Assert.Contains(line, text);
        }

        [Fact]
        public void PdfExport_RefusesOptionsWithNoItemSelected()
        {
            OpenChecklist();
            // Counts the PDFs already there, so files from earlier tests don't affect the check
            // after.
            int pdfs = Directory.GetFiles(AppSetting.TEMP_DIRECTORY, "*.pdf", SearchOption.AllDirectories).Length;

            Tap("Export");
            // Both options are turned off, so no item is selected.
            Tap("Completed");
            Tap("Not Completed");
            Tap("{f00c}");

            Assert.Contains("Please select an item", Host.Screen());
            Assert.Equal(pdfs, Directory.GetFiles(AppSetting.TEMP_DIRECTORY, "*.pdf", SearchOption.AllDirectories).Length);
        }
    }
}
