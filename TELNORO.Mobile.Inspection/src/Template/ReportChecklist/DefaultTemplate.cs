/*
 * Builds a checklist report as a PDF by writing up to three HTML pages, converting each one to PDF
 * and merging the results. Execute drives the run. The header page comes from
 * GetHeaderStyleElement and GetHeaderElementAsync, which queries the report record and draws two
 * pie charts through PieChartToImageAsync. The item table comes from GetContentElement, which adds
 * one row per item from GetContentElementAt. The appendix comes from GetAppendixElement and holds
 * each item's images after its first. The constructor's lists are the shared state: ItemSource
 * feeds the counts and rows, while SectionSource, Rating, Resource and Location turn an item's ids
 * into display text.
 */
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service.Html;
using TELNORO.Mobile.Inspection.Models;
using Syncfusion.Drawing;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Inspection.Template.ReportChecklist
{
    /// <summary>
    /// Inherits TELNOROFirstOrDefaultAsync from Utilities.Database, which GetHeaderElementAsync
    /// uses for its only query. All inputs are set once in the constructor, so Execute can be
    /// called on a built template with no further setup.
    /// </summary>
    public class DefaultTemplate : Utilities.Database
    {
        /// <summary>
        /// Supplies the item filter through ToDelegate and the INCLUDE_IMAGE flag. That flag adds
        /// an image column to the item table and turns on the appendix.
        /// </summary>
        public CHECKLIST_PDF_EXPORT_OPTION Option { get; }
        /// <summary>
        /// RPT_REC keys the header query and TITLE names the output file. INCL_NC, INCL_OBS and
        /// INCL_DEF decide which red categories enter the header charts.
        /// </summary>
        public REPORT_INFO Report { get; }
        /// <summary>
        /// Format used for every printed date: the header's date range and each item's due date.
        /// </summary>
        public const string DateFormat = "dd/MM/yyyy";

        /// <summary>
        /// Looked up by an item's PARENT_RECID. The matching section's EXTRA_DESCRIPTION heads the
        /// item's right-hand cell.
        /// </summary>
        public List<CHECKLIST> SectionSource { get; }
        /// <summary>
        /// Every checklist item. The header counts use all of them, while the content table and
        /// appendix use only those that pass Option's filter.
        /// </summary>
        public List<CHECKLIST_ITEM> ItemSource { get; }
        /// <summary>
        /// Matched against an item's INPUT_LOC_ID by comparing REC_ID as a string.
        /// </summary>
        public List<TELNORO_SYS_CODE> Location { get; }
        /// <summary>
        /// Matched by USERID against an item's INPUT_RESOURCES to print the resource NAME.
        /// </summary>
        public List<Infrastructure.Models.TELNORO_SEC_USER> Resource { get; }
        /// <summary>
        /// Matched by INSPCOND_CODE against an item's INPUT_INSPCOND_CODE to print the rating text.
        /// </summary>
        public List<TELNORO_REG_INSP_OVERALL_CONDITION> Rating { get; }
        /// <summary>
        /// Stores the given references without checks. The content methods call FirstOrDefault on
        /// the lookup lists, so those lists must not be null.
        /// </summary>
        public DefaultTemplate(CHECKLIST_PDF_EXPORT_OPTION option, REPORT_INFO report, List<CHECKLIST> section, List<CHECKLIST_ITEM> item, List<TELNORO_SYS_CODE> location, List<Infrastructure.Models.TELNORO_SEC_USER> resource, List<TELNORO_REG_INSP_OVERALL_CONDITION> rating)
        {
            Option = option;
            Report = report;
            SectionSource = section;
            ItemSource = item;
            Location = location;
            Resource = resource;
            Rating = rating;
        }
        /// <summary>
        /// CSS for the header page. The .text-theme and .text-danger colours use the same RGB
        /// values as the blue and red pie slices. The .content-btm-table widths of 35/30/35 percent
        /// hold the first chart, the count table and the second chart. The .cat-table rule
        /// right-aligns the count column.
        /// </summary>
        public XStyleElement GetHeaderStyleElement()
        {
            return new XStyleElement
            {
                new XStyleClass("body")
                {
                    new XStyle("font-size", "15px!important"),
                },
                new XStyleClass(".w-100")
                {
                    new XStyle("width", "100%!important")
                },
                new XStyleClass(".vertical-align-middle")
                {
                    new XStyle("vertical-align", "middle!important")
                },
                new XStyleClass(".text-align-center")
                {
                    new XStyle("text-align", "center!important")
                },
                new XStyleClass(".text-bold")
                {
                    new XStyle("font-weight", "bold!important")
                },
                new XStyleClass(".text-black")
                {
                    new XStyle("color", "black!important")
                },
                new XStyleClass(".text-theme")
                {
                    new XStyle("color", "rgb(0, 86, 193)!important")
                },
                new XStyleClass(".text-danger")
                {
                    new XStyle("color", "rgb(254, 30, 22)!important")
                },
                new XStyleClass(".content-table")
                {
                    new XStyle("font-family", "arial,sans-serif"),
                    new XStyle("border-collapse", "collapse"),
                    new XStyle("width", "100%"),
                    new XStyle("table-layout","fixed")
                },
                new XStyleClass(".content-table tbody tr")
                {
                    new XStyle("border", "1px solid black")
                },
                new XStyleClass(".content-table tbody td")
                {
                    new XStyle("padding","5px"),
                    new XStyle("vertical-align", "top"),
                    new XStyle("text-align","left"),
                    new XStyle("word-wrap", "break-word")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(1)")
                {
                    new XStyle("width","50%")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(2)")
                {
                    new XStyle("width","50%")
                },
                new XStyleClass(".content-table tr td img")
                {
                    new XStyle("width","100%")
                },
                new XStyleClass(".content-btm-table")
                {
                    new XStyle("width", "100%")
                },
                new XStyleClass(".content-btm-table tbody tr td:nth-child(1)")
                {
                    new XStyle("width","35%")
                },
                new XStyleClass(".content-btm-table tbody tr td:nth-child(2)")
                {
                    new XStyle("width","30%")
                },
                new XStyleClass(".content-btm-table tbody tr td:nth-child(3)")
                {
                    new XStyle("width","35%")
                },
                new XStyleClass(".cat-table")
                {
                    new XStyle("width", "100%")
                },
                new XStyleClass(".cat-table tbody tr td:nth-child(1)")
                {
                    new XStyle("width","80%")
                },
                new XStyleClass(".cat-table tbody tr td:nth-child(2)")
                {
                    new XStyle("width","20%")
                    , new XStyle("text-align","right")
                }
            };
        }
        /// <summary>
        /// Builds the header page: a title, the report's vessel, date, category, inspector, type,
        /// port and description, then two pie charts with a coloured count table between them, then
        /// a signature block. Everything except the item counts comes from one database row. When
        /// no row matches, the text fields fall back to "-", the date is empty and the title reads
        /// "Inspection Report".
        /// </summary>
        public async Task<XElement> GetHeaderElementAsync()
        {
            // Compared with the Report.INCL_* flags. A flag adds its category to the charts only
            // when it equals 1.
            int one = 1;
            // Joins the report type, main and audit-inspect records for Report.RPT_REC, bound as
            // @P0, keeping only undeleted rows whose type abbreviation is AU or IA. CATEGORY is
            // null when both involve flags are 0 or both are null, 'Internal' when
            // INVOLVE_INTERNAL is -1, and 'External' otherwise. Each subquery turns an id into
            // display text and takes at most one row.
            var vessel = await TELNOROFirstOrDefaultAsync(@"SELECT (CASE WHEN A.DESCRIPTION_ABBR = 'AU' THEN '3200' ELSE '3250' END) AS CATEGORY_ID,
                C.DESCRIPTION, C.AUDITINSPECT_DATE_FROM AS DATE_FROM, C.AUDITINSPECT_DATE_TO AS DATE_TO,
                (CASE WHEN(B.INVOLVE_INTERNAL = 0 AND B.INVOLVE_EXTERNAL = 0) OR(B.INVOLVE_INTERNAL IS NULL AND B.INVOLVE_EXTERNAL IS NULL) THEN NULL
                WHEN B.INVOLVE_INTERNAL = -1 THEN 'Internal' ELSE 'External' END) AS CATEGORY,
                (SELECT VESSEL_NAME FROM TELNORO_VESSEL WHERE REC_DELETED = 0 AND VESSEL_ID = B.VESSEL_ID LIMIT 1) AS VESSEL_NAME,
                (SELECT DESCRIPTION FROM TELNORO_SYS_CODE WHERE REC_DELETED = 0 AND REC_ID = C.AUDITINSPECT_CODE LIMIT 1) AS TYPE,
                (SELECT(IFNULL(FIRST_NAME, '') || ' ' || IFNULL(LAST_NAME, '')) FROM TELNORO_REG_INSPECTOR WHERE REC_DELETED = 0 AND INSPECTOR_ID = C.AUIS_INSPECTOR LIMIT 1) AS INSPECTOR,
                (SELECT PORT_DESCRIPTION FROM TELNORO_REG_PORT WHERE REC_DELETED = 0 AND PORT_CODE = C.AUIS_PORT LIMIT 1) AS PORT
                FROM TELNORO_SYS_SF_RPTTYPE AS A
                INNER JOIN TELNORO_RPT_MAIN AS B ON A.ITEM_CODE = B.ITEM_CODE
                INNER JOIN TELNORO_RPT_AUDIT_INSPECT AS C ON B.REC_ID = C.RPT_REC
                WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND C.REC_DELETED = 0 AND
                A.DESCRIPTION_ABBR IN ('AU', 'IA') AND B.REC_ID = @P0
                GROUP BY B.REC_ID", Report.RPT_REC);

            // The page title depends on whether CATEGORY_ID equals Inspection.Report.ReportAUId.
            // The query sets CATEGORY_ID from the AU/IA abbreviation, and the signer label below
            // uses the same test.
            string title = (string)vessel?["CATEGORY_ID"] == Inspection.Report.ReportAUId ? "Audit Report" : "Inspection Report";
            string v_name = (string)vessel?["VESSEL_NAME"] ?? "-";

            // Prints one date when DATE_FROM equals DATE_TO, and "from - to" otherwise, both in
            // DateFormat. When both dates are null they compare equal and the result is null, so
            // the row prints just "Date: ".
            string date = (System.DateTime?)vessel?["DATE_FROM"] == (System.DateTime?)vessel?["DATE_TO"] ? ((System.DateTime?)vessel?["DATE_FROM"])?.ToString(DateFormat) : ((System.DateTime?)vessel?["DATE_FROM"])?.ToString(DateFormat) + " - " + ((System.DateTime?)vessel?["DATE_TO"])?.ToString(DateFormat);
            string cat = (string)vessel?["CATEGORY"] ?? "-";
            string type = (string)vessel?["TYPE"] ?? "-";
            string port = (string)vessel?["PORT"] ?? "-";
            string inspector_title = (string)vessel?["CATEGORY_ID"] == Inspection.Report.ReportAUId ? "Auditor" : "Inspector";
            string inspector = (string)vessel?["INSPECTOR"] ?? "-";
            string description = (string)vessel?["DESCRIPTION"] ?? "-";

            // The order of entries matters. Category entries come first, and the last three are
            // always Completed, Not Completed and All Items, because chart_0 and chart_2 are cut
            // by position from the end of the list.
            List<PieChartData> chart = new List<PieChartData>();
            chart.Add(new PieChartData(TELNORO.Mobile.Inspection.ReportChecklist.CategoryList[0], ItemSource.Where(x => x.INPUT_CATEGORY_INDEX == 0).Count(), Color.FromArgb(0, 86, 193)));
            // Categories 2, 3 and 4 share one red and are added only when their flag is 1. Because
            // they share a colour, they merge into a single slice in the first chart.
            if (Report.INCL_NC == one) chart.Add(new PieChartData(TELNORO.Mobile.Inspection.ReportChecklist.CategoryList[2], ItemSource.Where(x => x.INPUT_CATEGORY_INDEX == 2).Count(), Color.FromArgb(254, 30, 22)));
            if (Report.INCL_OBS == one) chart.Add(new PieChartData(TELNORO.Mobile.Inspection.ReportChecklist.CategoryList[3], ItemSource.Where(x => x.INPUT_CATEGORY_INDEX == 3).Count(), Color.FromArgb(254, 30, 22)));
            if (Report.INCL_DEF == one) chart.Add(new PieChartData(TELNORO.Mobile.Inspection.ReportChecklist.CategoryList[4], ItemSource.Where(x => x.INPUT_CATEGORY_INDEX == 4).Count(), Color.FromArgb(254, 30, 22)));
            // Categories 1 and 5 share one grey, so they also merge into a single slice.
            chart.Add(new PieChartData(TELNORO.Mobile.Inspection.ReportChecklist.CategoryList[1], ItemSource.Where(x => x.INPUT_CATEGORY_INDEX == 1).Count(), Color.FromArgb(118, 113, 113)));
            chart.Add(new PieChartData(TELNORO.Mobile.Inspection.ReportChecklist.CategoryList[5], ItemSource.Where(x => x.INPUT_CATEGORY_INDEX == 5).Count(), Color.FromArgb(118, 113, 113)));
            // Completed counts every item whose index is above -1. Not Completed counts items
            // whose index is exactly -1.
            chart.Add(new PieChartData("Completed", ItemSource.Where(x => x.INPUT_CATEGORY_INDEX > -1).Count(), Color.FromArgb(0, 207, 76)));
            chart.Add(new PieChartData("Not Completed", ItemSource.Where(x => x.INPUT_CATEGORY_INDEX == -1).Count(), Color.FromArgb(247, 172, 8)));
            chart.Add(new PieChartData("All Items", ItemSource.Count, Color.Black));
            // Drops the last three entries, then groups the category entries by colour, joining
            // their titles with "/" and summing their counts. Groups keep first-seen order: blue,
            // then red if any flag added one, then grey. Example: with NC and OBS included and
            // counts 3 and 2, the red slice is titled CategoryList[2] and CategoryList[3] joined
            // by "/" and has value 5.
            var chart_0 = chart.Take(chart.Count - 3).GroupBy(x => x.Color).Select(x => new PieChartData(string.Join("/", x.Select(i => i.Title)), x.Sum(v => v.Value), x.Key)).ToList();
            // chart[Count - 2] is Not Completed, so the first pie also shows unfinished items
            // beside the category slices.
            chart_0.Add(chart[chart.Count - 2]);

            // The returned string is used directly as the img src.
            var chart_1_img = await PieChartToImageAsync(chart_0);

            // TakeLast(3).Take(2) picks Completed and Not Completed, so the second pie shows
            // progress only.
            var chart_2 = await PieChartToImageAsync(chart.TakeLast(3).Take(2).ToList());
            // Lists every entry of chart, including each red category on its own row and All
            // Items. Each row's text takes that entry's colour.
            XElement chart_2_table = new XElement("table") { new XAttribute("class", "cat-table") };
            foreach (var i in chart)
            {
                chart_2_table.Add(new XElement("tr") { new XStyleAttribute { new XStyle("color", $"rgb({i.Color.R}, {i.Color.G}, {i.Color.B})!important") }, new XElementValue("td", i.Title), new XElementValue("td", i.Value.ToString()) });
            }
            XElement element = new XElement("div");
            // Fixed-layout table whose two cells per row take 50% each under the header CSS. Rows
            // that span both cells set colspan 2.
            element.Add(new XElement("table")
            {
                new XAttribute("class", "content-table"),
                new XElement("tr") { new XStyleAttribute { new XStyle("border", "none!important"), new XStyle("font-size", "25px!important") }, new XElementValue("td", title){ new XAttribute("colspan", "2"), new XAttribute("class", "text-bold text-align-center") } },
                new XElement("tr") { new XElementValue("td", "Vessel / Ext. Loc: " + v_name){ new XAttribute("class", "text-bold text-align-center")} , new XElementValue("td", "Date: " + date){ new XAttribute("class", "text-bold text-align-center")} },
                new XElement("tr") { new XElementValue("td", "Category: " + cat){ new XAttribute("class", "text-bold text-align-center")} , new XElementValue("td", inspector_title + ": " + inspector){ new XAttribute("class", "text-bold text-align-center")} },
                new XElement("tr") { new XElementValue("td", "Type: " + type){ new XAttribute("class", "text-bold text-align-center")} , new XElementValue("td", "Port: " + port){ new XAttribute("class", "text-bold text-align-center")} },
                new XElement("tr")
                {
                    new XElement("td")
                    {
                        new XAttribute("colspan", "2"),
                        new XElementValue("div", "Description:"){ new XAttribute("class", "text-bold")},
                        new XElement("br"),
                        new XElementValue("div", description),
                    }
                },
                new XElement("tr")
                {
                    new XElement("td")
                    {
                        // Nested table that holds the first chart, the count table and the second
                        // chart in the 35/30/35 widths of .content-btm-table.
                        new XAttribute("colspan", "2"),
                        new XElement("table")
                        {
                            new XAttribute("class", "content-btm-table"),
                            new XElement("tr")
                            {
                                new XElement("td")
                                {
                                    new XAttribute("class", "vertical-align-middle"),
                                    new XElement("img") { new XAttribute("src", chart_1_img) }
                                },
                                new XElement("td")
                                {
                                    chart_2_table
                                },
                                new XElement("td")
                                {
                                    new XAttribute("class", "vertical-align-middle"),
                                    new XElement("img") { new XAttribute("src", chart_2) }
                                }
                            }
                        }
                    }
                }
            });
            // A zero margin keeps the heading close to the signature table below it.
            element.Add(new XElementValue("h3", "Signatures"){ new XStyleAttribute { new XStyle("margin", "0px!important") } });
            // Four signature lines in a 2 by 2 grid. The 65px top padding leaves room to sign
            // above each border line, and only the first line has the inspector or auditor name
            // under it.
            element.Add(new XElement("table")
            {
                new XStyleAttribute { new XStyle("width", "100%") },
                new XElement("tr")
                {
                    new XElement("td"){ new XStyleAttribute { new XStyle("width", "50%"), new XStyle("padding-top", "65px") },
                        new XElement("div"){  new XStyleAttribute { new XStyle("width", "65%")  },
                            new XElement("div") { new XStyleAttribute { new XStyle("border-bottom", "black 1px solid") } },
                            new XElement("br"),
                            new XElementValue("div", inspector_title + ": " + inspector){new XStyleAttribute { new XStyle("word-break", "break-all") }}
                        }
                    },
                    new XElement("td"){ new XStyleAttribute { new XStyle("width", "50%"), new XStyle("padding-top", "65px"), new XStyle("vertical-align","top") },
                        new XElement("div"){  new XStyleAttribute { new XStyle("width", "65%"), new XStyle("border-bottom", "black 1px solid") } }
                    }
                },
                new XElement("tr")
                {
                    new XElement("td"){ new XStyleAttribute { new XStyle("width", "50%"), new XStyle("padding-top", "65px") },
                        new XElement("div"){  new XStyleAttribute { new XStyle("width", "65%"), new XStyle("border-bottom", "black 1px solid") } }
                    },
                    new XElement("td"){ new XStyleAttribute { new XStyle("width", "50%"), new XStyle("padding-top", "65px") },
                        new XElement("div"){  new XStyleAttribute { new XStyle("width", "65%"), new XStyle("border-bottom", "black 1px solid") } }
                    }
                }
            });
            return element;
        }
        /// <summary>
        /// CSS for the item table. Columns one and two are set to 50%, and column three, which
        /// holds item images, to 200px. .text-inline-1 floats a half-width div left while
        /// .text-inline-2 starts at 50%, putting two values side by side. The colour classes are
        /// the ones that CategoryColorClass hands out.
        /// </summary>
        public XStyleElement GetContentStyleElement()
        {
            return new XStyleElement
            {
                new XStyleClass("body")
                {
                    new XStyle("font-size", "15px!important"),
                },
                new XStyleClass(".w-100")
                {
                    new XStyle("width", "100%!important")
                },
                new XStyleClass(".text-bold")
                {
                    new XStyle("font-weight", "bold!important")
                },
                new XStyleClass(".text-black")
                {
                    new XStyle("color", "black!important")
                },
                new XStyleClass(".text-theme")
                {
                    new XStyle("color", "rgb(0, 86, 193)!important")
                },
                new XStyleClass(".text-danger")
                {
                    new XStyle("color", "rgb(254, 30, 22)!important")
                },
                new XStyleClass(".text-gray")
                {
                    new XStyle("color", "rgb(118, 113, 113)!important")
                },
                new XStyleClass(".content-table")
                {
                    new XStyle("font-family", "arial,sans-serif"),
                    new XStyle("border-collapse", "collapse"),
                    new XStyle("width", "100%"),
                    new XStyle("table-layout","fixed")
                },
                new XStyleClass(".content-table tbody tr")
                {
                    new XStyle("border", "1px solid black")
                },
                new XStyleClass(".content-table tbody td")
                {
                    new XStyle("padding","5px"),
                    new XStyle("vertical-align", "top"),
                    new XStyle("text-align","left"),
                    new XStyle("word-wrap", "break-word")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(1)")
                {
                    new XStyle("width","50%")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(2)")
                {
                    new XStyle("width","50%")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(3)")
                {
                    new XStyle("width","200px")
                },
                new XStyleClass(".content-table tr td img")
                {
                    new XStyle("width","100%"),
                    new XStyle("border", "1px solid black")
                },
                new XStyleClass(".text-inline-1")
                {
                    new XStyle("width","50%"),
                    new XStyle("float","left")
                },
                new XStyleClass(".text-inline-2")
                {
                    new XStyle("margin-left","50%")
                },
            };
        }
        /// <summary>
        /// Builds the item table with one row per item, in collection order. It then pads rows with
        /// empty cells so every row has as many cells as the widest one. Rows have two cells, or
        /// three when an image is attached. collection must not be empty, because Max throws on an
        /// empty sequence; Execute checks the count before calling.
        /// </summary>
        public XElement GetContentElement(List<CHECKLIST_ITEM> collection, bool include_image)
        {
            var query = new XElement("table") { new XAttribute("class", "content-table") };
            foreach (var item in collection)
            {
                query.Add(GetContentElementAt(item, include_image));
            }
            // Every child added above is a row from GetContentElementAt, so this picks up all
            // rows.
            var elements = query.Where(x => x.Element == "tr").Cast<XElement>().ToArray();
            int max = elements.Max(x => x.Count);
            foreach (var item in elements)
            {
                // Example: with max 3, a row without an image has 2 cells and gets 1 empty td.
                var offset = max - item.Count;
                for (int i = 0; i < offset; i++)
                {
                    item.Add(new XElement("td"));
                }
            }
            return query;
        }
        /// <summary>
        /// Text colour class per category, indexed by INPUT_CATEGORY_INDEX + 1 so that -1 maps to
        /// slot 0. The result: -1 black, 0 theme blue, 1 grey, 2 to 4 red, 5 grey. Seven slots
        /// cover indexes -1 through 5, and any other index throws.
        /// </summary>
        public static string[] CategoryColorClass = new string[7] { "text-black", "text-theme", "text-gray", "text-danger", "text-danger", "text-danger", "text-gray" };
        /// <summary>
        /// Builds one item row. Categories -1, 0, 1 and 5 get the short form with category, rating
        /// and comments. Categories 2, 3 and 4 add due date, resource, corrective action and
        /// location. With include_image, the item's first existing image becomes a third cell;
        /// later images go to the appendix that Execute builds.
        /// </summary>
        public XElement GetContentElementAt(CHECKLIST_ITEM item, bool include_image)
        {
            // Holds the parent section's EXTRA_DESCRIPTION, or null when no section has a matching
            // REC_ID.
            var chart = SectionSource.FirstOrDefault(x => x.REC_ID == item.PARENT_RECID)?.EXTRA_DESCRIPTION;
            string sname = item.CHECKLISTITEM_CODE ?? "-";
            string sdesc = item.DESCRIPTION ?? "-";
            // Null for items with index -1, so their category line is left blank.
            string scat = item.INPUT_CATEGORY_INDEX == -1 ? null : TELNORO.Mobile.Inspection.ReportChecklist.CategoryList[item.INPUT_CATEGORY_INDEX];
            // Each lookup here and below falls back to "-" both when the id is null and when no
            // list entry matches.
            string scond = (item.INPUT_INSPCOND_CODE == null ? null : Rating.FirstOrDefault(x => x.INSPCOND_CODE == item.INPUT_INSPCOND_CODE)?.INSPCOND_DESCRIPTION) ?? "-";
            string scom = item.INPUT_COMMENTS ?? "-";
            string sdue = item.INPUT_DUE_DATE?.ToString(DateFormat) ?? "-";
            string sres = (item.INPUT_RESOURCES == null ? null : Resource.FirstOrDefault(x => x.USERID == item.INPUT_RESOURCES)?.NAME) ?? "-";
            // REC_ID is converted to a string because INPUT_LOC_ID is compared as text.
            string sloc = (item.INPUT_LOC_ID == null ? null : Location.FirstOrDefault(x => x.REC_ID.ToString() == item.INPUT_LOC_ID)?.DESCRIPTION) ?? "-";
            string sact = item.INPUT_ACTION_TAKEN ?? "-";
            // Example: index 2 reads slot 3, "text-danger", and index -1 reads slot 0,
            // "text-black".
            var cat = CategoryColorClass[item.INPUT_CATEGORY_INDEX + 1];
            XElement element;
            if (item.INPUT_CATEGORY_INDEX == -1 || item.INPUT_CATEGORY_INDEX == 0 || item.INPUT_CATEGORY_INDEX == 1 || item.INPUT_CATEGORY_INDEX == 5)
            {
                element = new XElement("tr")
                {
                    new XElement("td")
                    {
                        new XAttribute("class", cat),
                        new XElement("div")
                        {
                            new XAttribute("class", "w-100"),
                            new XElementValue("div", scat){ new XAttribute("class", "text-inline-1 text-bold") },
                            new XElementValue("div", "Rating: " + scond){ new XAttribute("class", "text-inline-2") }
                        },
                        new XElement("br"),
                        new XElementValue("div", scom)
                    },
                    new XElement("td")
                    {
                        new XElementValue("div", chart),
                        new XElement("br"),
                        new XElementValue("div", sname),
                        new XElement("br"),
                        new XElementValue("div", sdesc)
                    }
                };
            }
            else
            {
                // Categories 2, 3 and 4, the red ones, also show due date, resource, corrective
                // action and location. The corrective action div carries its own text-black class,
                // so it does not take the cell's red.
                element = new XElement("tr")
                {
                    new XElement("td")
                    {
                        new XAttribute("class", cat),
                        new XElement("div")
                        {
                            new XAttribute("class", "w-100"),
                            new XElementValue("div", scat){ new XAttribute("class", "text-inline-1 text-bold") },
                            new XElementValue("div", "Rating: " + scond){ new XAttribute("class", "text-inline-2") }
                        },
                        new XElement("br"),
                        new XElementValue("div", scom),
                        new XElement("br"),
                        new XElement("div")
                        {
                            new XAttribute("class", "w-100"),
                            new XElementValue("div", "Due: " + sdue){ new XAttribute("class", "text-inline-1") },
                            new XElementValue("div", "Resource: " + sres){ new XAttribute("class", "text-inline-2") }
                        },
                        new XElement("br"),
                        new XElementValue("div", "Corrective Action: " + sact){ new XAttribute("class", "text-black") },
                    },
                    new XElement("td")
                    {
                        new XElementValue("div", chart),
                        new XElement("br"),
                        new XElementValue("div", sname),
                        new XElement("br"),
                        new XElementValue("div", sdesc),
                        new XElement("br"),
                        new XElementValue("div", "Location: " + sloc)
                    }
                };
            }
            if (include_image)
            {
                // Only the first existing document whose MIME_TYPE is exactly "image" is shown
                // here; Execute skips that same image when it fills the appendix. An item with no
                // such image gets no third cell, and GetContentElement pads the row.
                var img_2 = item.DOCUMENT_MANAGER.Document.Where(x => x.EXISTED && x.MIME_TYPE == "image").FirstOrDefault();
                if (img_2 != null) element.Add(new XElement("td") { new XElement("img") { new XAttribute("src", img_2.PATH) } });
            }
            return element;
        }
        /// <summary>
        /// CSS for the appendix: four 25% columns, matching the four images per row that
        /// GetAppendixElement lays out. Cells get 20px padding and each image a black border.
        /// </summary>
        public XStyleElement GetAppendixStyleElement()
        {
            return new XStyleElement
            {
                new XStyleClass("body")
                {
                    new XStyle("font-size", "15px!important"),
                },
                new XStyleClass(".w-100")
                {
                    new XStyle("width", "100%!important")
                },
                new XStyleClass(".vertical-align-middle")
                {
                    new XStyle("vertical-align", "middle!important")
                },
                new XStyleClass(".text-align-center")
                {
                    new XStyle("text-align", "center!important")
                },
                new XStyleClass(".text-bold")
                {
                    new XStyle("font-weight", "bold!important")
                },
                new XStyleClass(".content-table")
                {
                    new XStyle("font-family", "arial,sans-serif"),
                    new XStyle("border-collapse", "collapse"),
                    new XStyle("width", "100%"),
                    new XStyle("table-layout","fixed")
                },
                new XStyleClass(".content-table tbody td")
                {
                    new XStyle("padding","20px"),
                    new XStyle("vertical-align", "top"),
                    new XStyle("text-align","left"),
                    new XStyle("word-wrap", "break-word")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(1)")
                {
                    new XStyle("width","25%")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(2)")
                {
                    new XStyle("width","25%")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(3)")
                {
                    new XStyle("width","25%")
                },
                new XStyleClass(".content-table tbody tr td:nth-child(4)")
                {
                    new XStyle("width","25%")
                },
                new XStyleClass(".content-table tr td img")
                {
                    new XStyle("width","100%"),
                    new XStyle("border", "1px solid black")
                }
            };
        }
        /// <summary>
        /// Lays out label/image pairs four per row under a full-width Appendix heading. Each
        /// entry's [0] is printed in bold above an image whose src is [1].
        /// </summary>
        public XElement GetAppendixElement(string[][] collection)
        {
            XElement element = new XElement("table")
            {
                new XAttribute("class", "content-table"),
                new XElement("tr")
                {
                    new XElementValue("td", "Appendix"){ new XAttribute("class", "text-bold text-align-center"), new XAttribute("colspan", "4") }
                }
            };

            int range = 4;
            // The row count is the ceiling of Length / 4. Example: 10 entries give 2 + 1 = 3 rows,
            // and the last row holds entries 8 and 9 only.
            int iterate = (int)(collection.Length / range) + (collection.Length % range == 0 ? 0 : 1);
            for (int i = 0; i < iterate; i++)
            {
                XElement min = new XElement("tr");
                for (int j = 0; j < range; j++)
                {
                    int index = j + i * range;
                    // Ends the last row early when entries run out, so that row can have fewer
                    // than four cells.
                    if (index >= collection.Length) break;
                    var item = collection[index];
                    XElement sub = new XElement("td")
                    {
                        new XElementValue("div", item[0]){ new XAttribute("class", "text-bold") },
                        new XElement("br"),
                        new XElement("img") { new XAttribute("src", item[1]) }
                    };
                    min.Add(sub);
                }
                element.Add(min);
            }
            return element;
        }
        /// <summary>
        /// Produces the report PDF and returns its path. The header is always rendered. The item
        /// table is added when any item passes Option's filter, and the appendix when images are
        /// included and some filtered item has more than one image. Each part is written as HTML to
        /// a temp file and converted by AppSetting.MEDIA_DECODER, and the parts are merged in
        /// header, content, appendix order.
        /// </summary>
        public async Task<string> Execute()
        {
            // Both values go to every HtmlToPdfFromFileAsync call, so all parts share one page
            // size.
            int width = 11690;
            int height = 8270;
            var result = new List<string>();

            // Uses the report TITLE, or an upper-case new GUID when TITLE is null. The name is
            // passed through Truncate with 200, and dots and spaces become underscores.
            string fname = TELNORO.Common.Utilities.Extension.UtilConversion.Truncate(Report.TITLE ?? System.Guid.NewGuid().ToString().ToUpper(), 200).Replace(".", "_").Replace(" ", "_");
            // Any character the OS forbids in file names also becomes '_'.
            foreach (var invalid in System.IO.Path.GetInvalidFileNameChars()) fname = fname.Replace(invalid, '_');
            fname += ".pdf";

            //header
            {
                var header_style = GetHeaderStyleElement();
                var header_element = await GetHeaderElementAsync();
                // The style goes in the head and the element in the body, so each part is a
                // complete HTML page.
                var header_html = $"<!DOCTYPEhtml><html><head>{header_style}</head><body>{header_element}</body></html>";

                var header_html_path = DocumentManager.GetTempPath(".html");
                // The header is written straight to the final file path, so a header-only report
                // needs no merge or copy.
                var header_pdf_path = DocumentManager.GetFilePath(fname);

                await File.WriteAllTextAsync(header_html_path, header_html);
                await AppSetting.MEDIA_DECODER.HtmlToPdfFromFileAsync(width, height, header_html_path, header_pdf_path);
                result.Add(header_pdf_path);
            }

            //content
            var predicate = Option.ToDelegate();
            // Only items that pass Option's predicate appear in the table and the appendix; the
            // header counts still use all of ItemSource.
            var collection = ItemSource.Where(predicate).ToList();
            // Skips the table when nothing matches, which also keeps GetContentElement from
            // calling Max on an empty sequence.
            if (collection.Count != 0)
            {
                var content_style = GetContentStyleElement();
                // Builds the element tree on a thread-pool thread.
                var content_element = await Task.Run(() => GetContentElement(collection, Option.INCLUDE_IMAGE));
                var content_html = $"<!DOCTYPEhtml><html><head>{content_style}</head><body>{content_element}</body></html>";
                var content_html_path = DocumentManager.GetTempPath(".html");
                var content_pdf_path = DocumentManager.GetTempPath(".pdf");

                await File.WriteAllTextAsync(content_html_path, content_html);
                await AppSetting.MEDIA_DECODER.HtmlToPdfFromFileAsync(width, height, content_html_path, content_pdf_path);
                result.Add(content_pdf_path);
            }

            //images
            if (Option.INCLUDE_IMAGE)
            {
                // For each filtered item, skips the first image, which is already shown in its
                // table row. Each remaining image path is paired with the item's
                // CHECKLISTITEM_CODE, and Combine joins the per-item sequences into one array of
                // [code, path] pairs.
                var documents = collection
                    .Select(x => x.DOCUMENT_MANAGER.Document.Where(v => v.EXISTED && v.MIME_TYPE == "image")
                    .Skip(1).Select(v => new string[] { x.CHECKLISTITEM_CODE, v.PATH })).Combine().ToArray();

                if (documents.Length != 0)
                {
                    var content_style = GetAppendixStyleElement();
                    var content_element = await Task.Run(() => GetAppendixElement(documents));
                    var content_html = $"<!DOCTYPEhtml><html><head>{content_style}</head><body>{content_element}</body></html>";
                    var content_html_path = DocumentManager.GetTempPath(".html");
                    var content_pdf_path = DocumentManager.GetTempPath(".pdf");

                    await File.WriteAllTextAsync(content_html_path, content_html);
                    await AppSetting.MEDIA_DECODER.HtmlToPdfFromFileAsync(width, height, content_html_path, content_pdf_path);
                    result.Add(content_pdf_path);
                }
            }

            // Only the header was made, and it already sits at the final path.
            if (result.Count == 1) return result[0];

            // The merge is written to a temporary file first, because the header PDF is still open
            // at the final path. Once all parts are closed, the merged file is copied over it.
            var output_path = DocumentManager.GetTempPath(".pdf");
            // Opens every part for reading in result order, which becomes the page order of the
            // merged file. All streams stay open until the merged document is saved, then close
            // together.
            using (var streams = new DisposableList(result.Select(x => File.OpenRead(x))))
            using (var output = File.Create(output_path))
            using (var document = new PdfDocument())
            {
                // Appends the pages of every source stream to the new document, in stream order.
                PdfDocumentBase.Merge(document, streams.ToArray());
                document.Save(output);
            }
            var final_path = DocumentManager.GetFilePath(fname);
            // Overwrites the header file at the final path with the merged document; passing true
            // allows replacing the existing file.
            File.Copy(output_path, final_path, true);
            return final_path;
        }

        /// <summary>
        /// Draws a pie chart by building a one-section Word document with a chart and rendering it
        /// to PDF in memory. The PDF goes to AppSetting.MEDIA_DECODER.PdfToImageAsync, whose string
        /// result the header uses as an img src. Slice i takes its title, value and colour from
        /// collection[i].
        /// </summary>
        public static Task<string> PieChartToImageAsync(List<PieChartData> collection)
        {
            using (WordDocument word = new WordDocument())
            {
                IWSection section = word.AddSection();
                section.PageSetup.Margins = new Syncfusion.DocIO.DLS.MarginsF(0, 0, 0, 0);
                // The page is 446 wide like the chart and has zero margins, leaving little space
                // around the chart.
                section.PageSetup.PageSize = new Syncfusion.Drawing.SizeF(446, 300);
                WChart chart = section.AddParagraph().AppendChart(446, 270);
                chart.ChartType = Syncfusion.OfficeChart.OfficeChartType.Pie;
                chart.ChartTitle = "";
                chart.ChartTitleArea.FontName = "Calibri";
                chart.ChartTitleArea.Size = 14;
                chart.ChartArea.Border.LinePattern = Syncfusion.OfficeChart.OfficeChartLinePattern.None;

                // Writes titles to column 1 and values to column 2 of the chart's data sheet, in
                // rows 1 to Count.
                for (int i = 0; i < collection.Count; i++)
                {
                    var column = collection[i];
                    int index = i + 1;
                    chart.ChartData.SetValue(index, 1, column.Title);
                    chart.ChartData.SetValue(index, 2, column.Value);
                }

                var series = chart.Series.Add("PieChart");
                // Series values read column 2 over the same rows, so this range must match the
                // rows just written.
                series.Values = chart.ChartData[1, 2, collection.Count, 2];
                // Labels show each slice's percentage with its legend key, in bold white at size
                // 25, inside the slice.
                series.DataPoints.DefaultDataPoint.DataLabels.IsPercentage = true;
                series.DataPoints.DefaultDataPoint.DataLabels.IsLegendKey = true;
                series.DataPoints.DefaultDataPoint.DataLabels.Position = Syncfusion.OfficeChart.OfficeDataLabelPosition.Inside;
                series.DataPoints.DefaultDataPoint.DataLabels.Bold = true;
                series.DataPoints.DefaultDataPoint.DataLabels.Size = 25;
                series.DataPoints.DefaultDataPoint.DataLabels.RGBColor = Syncfusion.Drawing.Color.White;

                // Category labels read the titles from column 1 over the same rows.
                chart.PrimaryCategoryAxis.CategoryLabels = chart.ChartData[1, 1, collection.Count, 1];

                // Slice colours follow collection order; only R, G and B are copied.
                for (int i = 0; i < collection.Count; i++)
                {
                    var color = collection[i].Color;
                    series.DataPoints[i].DataFormat.Fill.ForeColor = Syncfusion.Drawing.Color.FromArgb(color.R, color.G, color.B);
                }
                // No legend is drawn; the slice colours match the coloured rows of the header's
                // count table.
                chart.Legend.Delete();
                using (MemoryStream ms = new MemoryStream())
                using (DocIORenderer render = new DocIORenderer())
                {
                    word.Save(ms, Syncfusion.DocIO.FormatType.Rtf);
                    using (PdfDocument pdf = render.ConvertToPDF(word))
                    {
                        MemoryStream ms_0 = new MemoryStream();
                        pdf.Save(ms_0);
                        // Rewinds the stream so the decoder reads the PDF from its start.
                        ms_0.Position = 0;
                        return AppSetting.MEDIA_DECODER.PdfToImageAsync(ms_0);
                    }
                }
            }
        }
        /// <summary>
        /// One chart slice or count-table row. Color sets the slice fill and the row's text colour,
        /// and in GetHeaderElementAsync it is also the key that merges categories into one slice.
        /// </summary>
        public class PieChartData
        {
            public string Title { get; set; }
            public double Value { get; set; }
            public Color Color { get; set; }
            public PieChartData(string title, double value, Color color)
            {
                Title = title;
                Value = value;
                Color = color;
            }
        }
    }
}
