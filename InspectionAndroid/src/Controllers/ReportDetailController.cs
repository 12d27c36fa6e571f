/*
 * Drives a screen that creates, edits or deletes one audit or inspection report. The constructor
 * builds two parallel input sets, one per category key, and both share a single report-type
 * picker. ControllerLoaded then fills their pick lists and, for an existing report, loads it into
 * them. Collection_InputPropertyChanged keeps the report title, the type and inspector lists, and
 * the active InputCollection in step with what the user picks. BindValueToItem copies the active
 * set into the _Report model, which Submit validates and saves, Exit checks for changes, and
 * Delete removes by record id.
 */
using Android.Framework.Core.Attribute;
using Android.Framework.Core.UIKit;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;
using TELNORO.Mobile.Infrastructure.Models;

using TELNORO.Style.Android;

using InspectionAndroid.Activities;
using InspectionAndroid.Interfaces;
using InspectionAndroid.Models;
using InspectionAndroid.CustomLayout;
using InspectionAndroid.CustomLayout.ThemeInputCollection;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using EventArgs = System.EventArgs;
using InspectionReport = TELNORO.Mobile.Inspection.Report;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(ReportDetailActivity), Plugin.DeviceInfo.Abstractions.Idiom.Phone, Plugin.DeviceInfo.Abstractions.Idiom.Tablet)]
    public class ReportDetailController : RootController<IReportDetailActivity>
    {
        /// <summary>
        /// Raised after InputCollection is replaced by a new instance, so a listener must read
        /// InputCollection again rather than keep the old one.
        /// </summary>
        public event EventHandler InputCollectionChanged;

        #region Constant
        /// <summary>
        /// Category keys used in CATEGORY_ID and as dictionary keys; AUType is the one treated as
        /// audit wherever is_audit is computed.
        /// </summary>
        public const string AUType = "3200";
        public const string IAType = "3250";

        /// <summary>
        /// Keys of each category's InputDictionary; some of them double as picker captions.
        /// </summary>
        public const string ReportTypeField = "ReportType";
        public const string TypeField = "Type";
        public const string DateField = "Date";
        public const string ChecklistNameField = "ChecklistName";
        public const string PortField = "Port";
        public const string InspectorField = "Inspector";
        public const string DetailField = "Detail";
        public const string ResponsibleField = "Responsible";
        #endregion

        #region Model

        /// <summary>
        /// The working model that BindValueToItem writes to and Submit saves; it stays null for a
        /// new report until the first bind creates it.
        /// </summary>
        REPORT_AU_IA_DETAIL _Report;

        #endregion

        #region Variable

        /// <summary>
        /// Per-category defaults, used by BindValueToItem and Submit to tell an untouched date
        /// apart from one the user set.
        /// </summary>
        Dictionary<string, DateTime> _DefaultStartDate;
        Dictionary<string, DateTime> _DefaultEndDate;
        /// <summary>
        /// Per-category title, recomputed from type, port and start date and pushed to the activity
        /// for the active category.
        /// </summary>
        Dictionary<string, string> _ReportTitle;

        ItemPickerInputData _ReportTypeInput;
        /// <summary>
        /// Two complete input sets keyed by category; only the set for TypeKey is shown through
        /// InputCollection at a time.
        /// </summary>
        Dictionary<string, InputDictionary> _Input;

        #endregion

        #region Accessible

        public REPORT_INFO Report { get; }
        public bool IsNewReport { get; }
        /// <summary>
        /// A new report needs a grant level of at least 12 and an existing one at least 11, so a
        /// grant of 11 can edit but not create.
        /// </summary>
        public bool Editable => (IsNewReport ? AppSetting.IS_REPORT_AU_IA_GRANTED >= 12 : AppSetting.IS_REPORT_AU_IA_GRANTED >= 11);
        /// <summary>
        /// New reports can never be deleted; existing ones need a grant level of at least 13.
        /// </summary>
        public bool Deletable => !IsNewReport && AppSetting.IS_REPORT_AU_IA_GRANTED >= 13;

        /// <summary>
        /// Follows the report-type picker, so the active input set changes as soon as its position
        /// changes.
        /// </summary>
        public string TypeKey => IsAuditReport ? AUType : IAType;
        /// <summary>
        /// Positions 0 and 1 are audits and 2 and 3 are inspections; 0 and 2 count as internal. For
        /// example, position 1 gives TypeKey AUType with IsInternal false.
        /// </summary>
        public bool IsAuditReport => _ReportTypeInput.Position == 0 || _ReportTypeInput.Position == 1;
        public bool IsInternal => _ReportTypeInput.Position == 0 || _ReportTypeInput.Position == 2;

        public InputCollection InputCollection { get; private set; }

        public List<ItemPickerInstance> ReportTypeList { get; private set; }
        public List<TELNORO_SYS_CODE> InternalAuditTypeList { get; private set; }
        public List<TELNORO_SYS_CODE> ExternalAuditTypeList { get; private set; }
        public List<TELNORO_SYS_CODE> InternalInspectionTypeList { get; private set; }
        public List<TELNORO_SYS_CODE> ExternalInspectionTypeList { get; private set; }
        public List<TELNORO_REG_CHECKLIST_TMPL> ChecklistNameList { get; private set; }
        public List<TELNORO_REG_PORT> PortList { get; private set; }
        public List<TELNORO_REG_INSPECTOR> InternalInspectorList { get; private set; }
        public List<TELNORO_REG_INSPECTOR> ExternalInspectorList { get; private set; }
        public List<TELNORO_SEC_USER> ResponsibleList { get; private set; }

        #endregion

        #region Constructor

        public ReportDetailController(REPORT_INFO report = null)
        {
            // A null report opens a blank form for a new report; Report is then a fresh object that
            // the save fills for the list.
            Report = report ?? new REPORT_INFO();
            IsNewReport = report == null;

            // Both dates of a new report start on the device's current date.
            _DefaultStartDate = new Dictionary<string, DateTime> { { AUType, AppSetting.DEVICE_DATE_NOW }, { IAType, AppSetting.DEVICE_DATE_NOW } };
            _DefaultEndDate = new Dictionary<string, DateTime> { { AUType, AppSetting.DEVICE_DATE_NOW }, { IAType, AppSetting.DEVICE_DATE_NOW } };
            _ReportTitle = new Dictionary<string, string> { { AUType, null }, { IAType, null } };
            _Input = new Dictionary<string, InputDictionary> { { AUType, new InputDictionary() }, { IAType, new InputDictionary() } };

            // The positions are the ones IsAuditReport and IsInternal read: 0 internal audit,
            // 1 external audit, 2 internal inspection, 3 external inspection.
            ReportTypeList = new List<ItemPickerInstance>
            {
                new ItemPickerInstance(0, "Internal Audit"),
                new ItemPickerInstance(1, "External Audit"),
                new ItemPickerInstance(2, "Internal Inspection"),
                new ItemPickerInstance(3, "External Inspection")
            };

            // One report type input is shared by both forms, so switching category keeps it.
            _ReportTypeInput = new ItemPickerInputData(this, "Report Type", true, "Id", "Description") { List = ReportTypeList };

            // Both categories get an input under each of the same keys, differing only in
            // captions, so code can reach either set by the same field names.
            foreach (string cat in new string[] { AUType, IAType })
            {
                bool is_audit = cat == AUType;

                // The same picker object sits in both sets, so its Position is identical whichever
                // set is active.
                _Input[cat][ReportTypeField] = _ReportTypeInput;
                _Input[cat][TypeField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, is_audit ? "Audit Type" : "Inspection Type", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
                // The date entry is a group of two inputs; DTInput(DateField, 0) is "Date From"
                // and index 1 is "Date To".
                _Input[cat][DateField] = new InputGroupData()
                {
                    new DateTimeInputData(DateTimeStyle.Date, "Date From", true){ Value = _DefaultStartDate[cat] },
                    new DateTimeInputData(DateTimeStyle.Date, "Date To", true){ Value = _DefaultEndDate[cat] }
                };
                _Input[cat][ChecklistNameField] = new ItemPickerInputData(this, "Checklist Name", true, "CHECKLISTTMPL_RECID", "DESCRIPTION");
                _Input[cat][PortField] = new ItemPickerInputData(this, is_audit ? "Port of Audit" : "Port of Inspection", true, "PORT_CODE", "PORT_DESCRIPTION");
                _Input[cat][InspectorField] = new ItemPickerInputData(this, is_audit ? "Auditor" : InspectorField, true, "INSPECTOR_ID", "OTHER_NAME");
                _Input[cat][DetailField] = new TextLineInputData("Description");
                // Built with a different constructor overload from the other pickers, without the
                // true argument they pass.
                _Input[cat][ResponsibleField] = new ItemPickerInputData(this, ResponsibleField, "USERID", "NAME");
            }
        }

        #endregion

        #region ControllerStarted

        /// <summary>
        /// Runs inside the exception wrapper with a loading indicator; the indicator is hidden
        /// after the wrapper returns.
        /// </summary>
        protected override async void ControllerLoaded()
        {
            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // Checklist, port and responsible lists are the same for both categories, so each
                // is fetched once and assigned to both sets' pickers.
                ItemPickerInputData checklistName_auInput = _Input[AUType].PickerInput(ChecklistNameField);
                ItemPickerInputData checklistName_iaInput = _Input[IAType].PickerInput(ChecklistNameField);
                checklistName_auInput.List = checklistName_iaInput.List = ChecklistNameList = await InspectionReport.GetChecklistTemplateAsync();

                ItemPickerInputData port_auInput = _Input[AUType].PickerInput(PortField);
                ItemPickerInputData port_iaInput = _Input[IAType].PickerInput(PortField);
                port_auInput.List = port_iaInput.List = PortList = await InspectionReport.GetPortAsync();

                ItemPickerInputData responsible_auInput = _Input[AUType].PickerInput(ResponsibleField);
                ItemPickerInputData responsible_iaInput = _Input[IAType].PickerInput(ResponsibleField);
                responsible_auInput.List = responsible_iaInput.List = ResponsibleList = await InspectionReport.GetResponsibleAsync();

                // A new report may switch to any of the four report types, so every type and
                // inspector list is fetched up front.
                if (IsNewReport)
                {
                    InternalAuditTypeList = await InspectionReport.GetInternalAuditTypeAsync();
                    ExternalAuditTypeList = await InspectionReport.GetExternalAuditTypeAsync();
                    InternalInspectionTypeList = await InspectionReport.GetInternalInspectionTypeAsync();
                    ExternalInspectionTypeList = await InspectionReport.GetExternalInspectionTypeAsync();

                    InternalInspectorList = await InspectionReport.GetInternalInspectorAsync();
                    ExternalInspectorList = await InspectionReport.GetExternalInspectorAsync();

                    _ReportTitle[AUType] = InspectionReport.GetReportTitle(default, default, _DefaultStartDate[AUType]);
                    _ReportTitle[IAType] = InspectionReport.GetReportTitle(default, default, _DefaultStartDate[IAType]);

                    // Starts on position 0; the handler is then called directly so the first
                    // InputCollection is built and the matching type and inspector lists are
                    // attached.
                    _ReportTypeInput.Position = 0;
                    // The responsible picker in both sets defaults to the signed-in user.
                    _Input[AUType].PickerInput(ResponsibleField).Value = _Input[IAType].PickerInput(ResponsibleField).Value = AppSetting.USER.USERID;
                    Collection_InputPropertyChanged(null, _ReportTypeInput, nameof(ItemPickerInputData.Value));
                }
                else
                {
                    // An existing report keeps its type, so only the type and inspector lists for
                    // its own category and internal flag are fetched; the other lists stay null.
                    REPORT_AU_IA_DETAIL report = _Report = await InspectionReport.GetReportAsync(Report.RPT_REC);

                    string cat = report.CATEGORY_ID;
                    bool is_audit = cat == AUType;
                    // A null flag counts as internal, as does -1; any other value counts as
                    // external.
                    bool is_internal = (report.INPUT_INVOLVE_INTERNAL ?? -1) == -1;

                    InputDictionary input = _Input[cat];
                    if (is_internal)
                    {
                        InternalInspectorList = await InspectionReport.GetInternalInspectorAsync();
                    }
                    else
                    {
                        ExternalInspectorList = await InspectionReport.GetExternalInspectorAsync();
                    }
                    if (is_audit)
                    {
                        if (is_internal)
                        {
                            InternalAuditTypeList = await InspectionReport.GetInternalAuditTypeAsync();
                        }
                        else
                        {
                            ExternalAuditTypeList = await InspectionReport.GetExternalAuditTypeAsync();
                        }
                    }
                    else
                    {
                        if (is_internal)
                        {
                            InternalInspectionTypeList = await InspectionReport.GetInternalInspectionTypeAsync();
                        }
                        else
                        {
                            ExternalInspectionTypeList = await InspectionReport.GetExternalInspectionTypeAsync();
                        }
                    }

                    // Maps the stored category and flag back to a picker position; for example
                    // CATEGORY_ID IAType with flag 0 gives position 3, external inspection.
                    _ReportTypeInput.Position = cat == AUType ? is_internal ? 0 : 1 : is_internal ? 2 : 3;
                    // Called directly so the active set gets its lists and InputCollection before
                    // the stored values are written into the inputs.
                    Collection_InputPropertyChanged(null, _ReportTypeInput, nameof(ItemPickerInputData.Value));

                    // A null stored flag is normalised to -1 in both the saved and the input
                    // field, matching the internal reading above.
                    report.INVOLVE_INTERNAL = report.INPUT_INVOLVE_INTERNAL = report.INVOLVE_INTERNAL ?? -1;

                    input.TreePickerInput(TypeField).SetValue(report.INPUT_AUDITINSPECT_CODE);
                    input.DTInput(DateField, 0).Value = report.INPUT_AUDITINSPECT_DATE_FROM;
                    input.DTInput(DateField, 1).Value = report.INPUT_AUDITINSPECT_DATE_TO;
                    input.PickerInput(ChecklistNameField).Value = report.CHECKLISTTMPL_RECID;
                    input.PickerInput(PortField).Value = report.INPUT_AUIS_PORT;
                    input.PickerInput(InspectorField).Value = report.INPUT_AUIS_INSPECTOR;
                    input.TextInput(DetailField).Text = report.DESCRIPTION;
                    input.PickerInput(ResponsibleField).Value = report.INPUT_RESPONSIBLE;

                    // The stored title overrides any title computed by the handler call above.
                    IActivity.ReportTitle = _ReportTitle[cat] = report.INPUT_TITLE;

                    // An editor may still change dates, port, inspector, description and
                    // responsible, but not the report type, type or checklist; without edit rights
                    // every input is disabled.
                    if (Editable)
                    {
                        new string[] { ReportTypeField, TypeField, ChecklistNameField }.ForEach(x =>
                        {
                            input[x].Enabled = false;
                        });
                    }
                    else
                    {
                        input.ForEach(x =>
                        {
                            x.Value.Enabled = false;
                        });
                    }
                }
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        #endregion

        #region Event

        /// <summary>
        /// Copies inputs to the model, validates, saves and closes; any throw stops the lambda
        /// before the save and before the screen closes, and is handed to the wrapper.
        /// </summary>
        public async void Submit()
        {
            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                BindValueToItem();

                string cat = TypeKey;

                InputDictionary input = _Input[TypeKey];
                REPORT_AU_IA_DETAIL report = _Report;

                // BindValueToItem nulls a new report's dates that still equal the defaults, so the
                // defaults are restored here before the checks below.
                if (IsNewReport && report.INPUT_AUDITINSPECT_DATE_FROM == null) report.INPUT_AUDITINSPECT_DATE_FROM = _DefaultStartDate[cat];
                if (IsNewReport && report.INPUT_AUDITINSPECT_DATE_TO == null) report.INPUT_AUDITINSPECT_DATE_TO = _DefaultEndDate[cat];

                if (report.INPUT_AUDITINSPECT_CODE == null) Utilities.ThrowSelection(IsAuditReport ? "Audit Type" : "Inspection Type");
                if (report.INPUT_AUDITINSPECT_DATE_FROM == null) Utilities.ThrowSelection("Date From");
                if (report.INPUT_AUDITINSPECT_DATE_TO == null) Utilities.ThrowSelection("Date To");
                // For example, From 5 March and To 1 March fails here; equal dates pass.
                if (report.INPUT_AUDITINSPECT_DATE_TO < report.INPUT_AUDITINSPECT_DATE_FROM) throw new InputException("To Date cannot be before From Date");
                // Reached only when From is set, since the null case has already thrown above.
                if (report.INPUT_AUDITINSPECT_DATE_FROM.Value.Year <= 1900) throw new InputException("From Date cannot be below than 1900");

                if (report.INPUT_CHECKLISTTMPL_RECID == null) Utilities.ThrowSelection("Checklist Name");
                if (report.INPUT_AUIS_PORT == null) Utilities.ThrowSelection(IsAuditReport ? "Port of Audit" : "Port of Inspection");
                if (report.INPUT_AUIS_INSPECTOR == null) Utilities.ThrowSelection(IsAuditReport ? "Auditor" : InspectorField);

                // Both the list entry and the detail model go to the save; the returned count
                // decides whether a change is announced.
                int row = await InspectionReport.ExecuteReportAsync(Report, report, AppSetting.TIME_ZONE.Now);

                // The list entry is given the display texts of the pickers so the list can show
                // names, not codes.
                Report.INSPECT_DESCRIPTION = input.TreePickerInput(TypeField).Text;
                Report.PORT_DESCRIPTION = input.PickerInput(PortField).Text;
                Report.AUDITOR_NAME = input.PickerInput(InspectorField).Text;
                Report.TMPL_DESCRIPTION = input.PickerInput(ChecklistNameField).Text;

                // A count of zero skips the notification but still closes the screen; the code
                // passed is 12 for a new report and 11 for an edit.
                if (row != 0)
                {
                    Configuration.InvokeReportChanged(IsNewReport ? 12 : 11, Report);
                }

                UIActivity.PopOrFinishActivity();
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        /// <summary>
        /// Returns without showing the indicator when the report cannot be deleted or the user
        /// declines the confirmation.
        /// </summary>
        public async void Delete()
        {
            if (!Deletable ||
            !await UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to continue?"))
            {
                return;
            }

            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // Deletes by record id alone; a non-zero count announces the change with code 13
                // before the screen closes.
                int row = await InspectionReport.DeleteReportAsync(Report.RPT_REC, AppSetting.TIME_ZONE.Now);

                if (row != 0)
                {
                    Configuration.InvokeReportChanged(13, Report);
                }

                UIActivity.PopOrFinishActivity();
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        /// <summary>
        /// Closes directly when the user cannot edit or the model reports no changes; otherwise
        /// asks whether to save.
        /// </summary>
        public async void Exit()
        {
            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                BindValueToItem();

                // The bind just above makes HasChanges compare the current inputs, not the values
                // from when the screen opened.
                if (!Editable || !_Report.HasChanges())
                {
                    UIActivity.PopOrFinishActivity();
                    return;
                }

                if (await UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to save the changes?"))
                {
                    // Submit is started without being awaited; it shows its own indicator and
                    // closes the screen only if validation and save succeed.
                    Submit();
                }
                else
                {
                    // Discarding restores the model before closing.
                    _Report.Revert();
                    UIActivity.PopOrFinishActivity();
                }
            }, Activity, MethodBase.GetCurrentMethod());
        }

        #endregion

        #region Method

        /// <summary>
        /// Writes the active set into _Report, creating the model on first use, and does nothing
        /// without edit rights, so Exit and Submit then work on the model as loaded.
        /// </summary>
        private void BindValueToItem()
        {
            if (!Editable) return;

            string cat = TypeKey;

            InputDictionary input = _Input[cat];
            REPORT_AU_IA_DETAIL report = _Report ??= new REPORT_AU_IA_DETAIL();

            report.CATEGORY_ID = cat;
            // -1 marks internal and 0 external, the same encoding ControllerLoaded reads back.
            report.INPUT_INVOLVE_INTERNAL = IsInternal ? -1 : 0;
            report.INPUT_TITLE = _ReportTitle[cat];

            // The input objects are assigned straight to typed model fields, relying on their
            // implicit conversion to their selected values.
            report.INPUT_AUDITINSPECT_CODE = input.TreePickerInput(TypeField);
            report.INPUT_AUDITINSPECT_DATE_FROM = input.DTInput(DateField, 0);
            report.INPUT_AUDITINSPECT_DATE_TO = input.DTInput(DateField, 1);

            report.INPUT_CHECKLISTTMPL_RECID = input.PickerInput(ChecklistNameField);
            report.INPUT_AUIS_PORT = input.PickerInput(PortField);
            report.INPUT_AUIS_INSPECTOR = input.PickerInput(InspectorField);
            report.INPUT_DESCRIPTION = input.TextInput(DetailField);
            report.INPUT_RESPONSIBLE = input.PickerInput(ResponsibleField);

            // For an existing report only the INPUT_ fields are updated; a new report also gets
            // its base flag, title and responsible set from them.
            if (!IsNewReport) return;

            report.INVOLVE_INTERNAL = report.INPUT_INVOLVE_INTERNAL;
            report.TITLE = report.INPUT_TITLE;
            report.RESPONSIBLE = report.INPUT_RESPONSIBLE;

            // A date still equal to its default is stored as null here, and Submit puts the
            // default back before validating.
            if (report.INPUT_AUDITINSPECT_DATE_FROM == _DefaultStartDate[cat]) report.INPUT_AUDITINSPECT_DATE_FROM = null;
            if (report.INPUT_AUDITINSPECT_DATE_TO == _DefaultEndDate[cat]) report.INPUT_AUDITINSPECT_DATE_TO = null;
        }

        #endregion

        #region Collection

        /// <summary>
        /// Reacts to input changes: type, port or start date rebuild that category's title, and a
        /// report-type change swaps the active input set.
        /// </summary>
        void Collection_InputPropertyChanged(object sender, InputData data, string name)
        {
            if (_Input[AUType][TypeField] == data ||
                _Input[AUType][PortField] == data ||
                _Input[AUType].DTInput(DateField, 0) == data)
            {
                InputDictionary input = _Input[AUType];

                _ReportTitle[AUType] = InspectionReport.GetReportTitle(input.TreePickerInput(TypeField).Text, input.PickerInput(PortField).Text, input.DTInput(DateField, 0));

                // A title is always recomputed, but shown only when its category is the active
                // one.
                if (TypeKey == AUType) IActivity.ReportTitle = _ReportTitle[AUType];
            }
            else if (_Input[IAType][TypeField] == data ||
            _Input[IAType][PortField] == data ||
            _Input[IAType].DTInput(DateField, 0) == data)
            {
                InputDictionary input = _Input[IAType];

                _ReportTitle[IAType] = InspectionReport.GetReportTitle(input.TreePickerInput(TypeField).Text, input.PickerInput(PortField).Text, input.DTInput(DateField, 0));

                if (TypeKey == IAType) IActivity.ReportTitle = _ReportTitle[IAType];
            }
            else if (_ReportTypeInput == data)
            {
                bool is_audit = IsAuditReport;
                bool is_internal = IsInternal;

                InputDictionary input = _Input[TypeKey];

                // Chooses one of four type lists; for example position 3 gives audit false and
                // internal false, so ExternalInspectionTypeList.
                input.TreePickerInput(TypeField).List = is_audit ? is_internal ? InternalAuditTypeList : ExternalAuditTypeList : is_internal ? InternalInspectionTypeList : ExternalInspectionTypeList;
                input.PickerInput(InspectorField).List = is_internal ? InternalInspectorList : ExternalInspectorList;

                // Existing reports keep their stored title, so only new reports recompute it here.
                if (IsNewReport) _ReportTitle[TypeKey] = InspectionReport.GetReportTitle(input.TreePickerInput(TypeField).Text, input.PickerInput(PortField).Text, input.DTInput(DateField, 0));

                // The old collection is unsubscribed before being replaced so its later changes no
                // longer reach this handler.
                if (InputCollection != null) InputCollection.InputPropertyChanged -= Collection_InputPropertyChanged;
                IActivity.ReportTitle = _ReportTitle[TypeKey];
                InputCollection = new InputCollection(_Input[TypeKey].ToList(x => x.Value));
                InputCollection.InputPropertyChanged += Collection_InputPropertyChanged;
                InputCollectionChanged.Invoke(this, EventArgs.Empty);
            }

            // Checked independently of the branches above: choosing a type whose code row carries
            // a checklist template id preselects that checklist.
            if (_Input[AUType][TypeField] == data)
            {
                TreePickerInputData templFromAuditType = _Input[AUType].TreePickerInput(TypeField);
                decimal? code = templFromAuditType;

                // Looks up the selected code in the type list; a null list, no matching row or a
                // template id that is not a string leaves the checklist unchanged.
                if (((List<TELNORO_SYS_CODE>)templFromAuditType.List)?.FirstOrDefault(x => x.REC_ID == code)?.AUINSVET_CHECKLISTTMPL_RECID is string templ_rec)
                {
                    _Input[AUType].PickerInput(ChecklistNameField).Value = templ_rec;
                }
            }
            if (_Input[IAType][TypeField] == data)
            {
                TreePickerInputData templFromInspectType = _Input[IAType].TreePickerInput(TypeField);
                decimal? code = templFromInspectType;

                if (((List<TELNORO_SYS_CODE>)templFromInspectType.List)?.FirstOrDefault(x => x.REC_ID == code)?.AUINSVET_CHECKLISTTMPL_RECID is string templ_rec)
                {
                    _Input[IAType].PickerInput(ChecklistNameField).Value = templ_rec;
                }
            }
        }

        /// <summary>
        /// Adapts the four-argument event shape to the name-based handler by passing only
        /// e.PropertyName.
        /// </summary>
        void Collection_InputPropertyChanged(object sender, InputData data, int position, System.ComponentModel.PropertyChangedEventArgs e) => Collection_InputPropertyChanged(sender, data, e.PropertyName);

        #endregion
    }
}
