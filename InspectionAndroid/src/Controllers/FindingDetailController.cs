/*
 * Drives the screen for creating, editing, deleting and leaving one report event, which can be one
 * of seven categories keyed by category id. The constructor builds a dictionary of input fields
 * for each category, and ControllerLoaded fills the pick lists and, for an existing report, copies
 * the stored detail into those inputs. TypeKey, the current value of the shared finding-type
 * picker, selects which category's inputs are shown and which detail model is used.
 * BindValueToItem copies the shown inputs into _Report. Submit and Exit both call it before they
 * validate, save or compare, and the change handler rebuilds the visible InputCollection and the
 * report title as inputs change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Style.Android;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.UIKit;
using Plugin.DeviceInfo.Abstractions;
using InspectionAndroid.Interfaces;
using InspectionAndroid.Activities;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;

namespace InspectionAndroid.Controllers
{
    /// <summary>
    /// Ties this controller to FindingDetailActivity for both the phone and tablet idioms.
    /// </summary>
    [Navigation(typeof(FindingDetailActivity), new Idiom[] { Idiom.Phone, Idiom.Tablet })]
    public class FindingDetailController : RootController<IFindingDetailActivity>
    {
        #region Fields

        // Category ids used as keys into _Input and _ReportTitle, so each must also appear as a
        // CATEGORY_ID in AppSetting.REPORT_EVENT_TYPES; otherwise the dictionary indexer throws
        // KeyNotFoundException in the constructor.
        public const string AIType = "3120";
        public const string NAType = "3140";
        public const string NCType = "3160";
        public const string SFIType = "3180";

        // Further category ids, used in the same way as the ones above for the defect, claim and
        // finding forms.
        public const string DFType = "1585";
        public const string CMType = "1580";
        public const string FDType = "3051";

        // Key for the finding-type picker, which is the same shared object in every category's
        // dictionary.
        public const string FDField = "FDType";
        // Key name only; no code here reads an input stored under it.
        public const string TitleField = "Title";

        // Field keys inside each category's InputDictionary. ResponsibleField, ResourceField,
        // PriorityField, DateField and CATField also serve as on-screen labels or validation
        // messages, so renaming them changes visible text.
        public const string DetailField = "Detail";
        public const string DateField = "Date";
        public const string EventDateField = "EventDate";
        public const string CATField = "Category";
        public const string NCTypeField = "NonConformityType";
        public const string LOCField = "Location";
        public const string PriorityField = "Priority";
        public const string ICauseField = "ImmediateCause";
        public const string CActionField = "CorrectiveAction";
        public const string IActionField = "ImprovementAction";
        public const string ResponsibleField = "Responsible";
        public const string ResourceField = "Resource";
        public const string NCField = "NonConformity";
        public const string DocField = "Document";
        public const string MajorNCField = "MajorNC";
        public const string SpecificField = "Specific";

        // Key for the shared separator input that every category's dictionary holds.
        public const string Separator = "Separator";

        //-----------------------------------------------------------

        private IInputManager _Report;

        // Starts every category id from the settings list with a null title. Only the accident,
        // near-miss and non-conformity entries get a computed title later. ToDictionary throws if
        // two entries share a CATEGORY_ID.
        private Dictionary<string, string> _ReportTitle = AppSetting.REPORT_EVENT_TYPES.ToDictionary(x => x.CATEGORY_ID, x => default(string));
        // Gives every category id its own empty input dictionary, which the constructor then fills
        // for the seven ids declared above.
        private Dictionary<string, InputDictionary> _Input = AppSetting.REPORT_EVENT_TYPES.ToDictionary(x => x.CATEGORY_ID, x => new InputDictionary());

        // The finding-type picker. Its Value is the category id read through TypeKey, and its Text
        // becomes Report.REPORT_TYPE after a submit.
        private ItemPickerInputData _FindingInput;

        #endregion

        #region Properties

        // Initialization ---------------------------------------

        public REPORT_EVENT_INFO Report { get; }

        // Attribute --------------------------------------------

        public DateTime DefaultStartDate { get; private set; }

        // Default local time shown for new reports. BindValueToItem compares it, formatted as
        // HH:mm, against the entered time to tell an untouched field from an edited one.
        public DateTime DefaultStartTime { get; private set; }

        // Default due date for defects, 30 days after DefaultStartDate. A start of 1 March gives
        // 31 March.
        public DateTime DefaultEndDate { get; private set; }

        // Default non-conformity due date, REPORT_NC_OVERDUE days after DefaultStartDate.
        public DateTime DefaultNCEndDate { get; private set; }

        //-----------------------------------------------------------

        public bool IsNewReport { get; private set; }

        // A new report needs a grant level of at least 12 and an existing one at least 11. In both
        // cases IS_TRANSFER must not be -1. For example, level 11 allows editing an existing
        // report but not creating one.
        public bool Editable => (IsNewReport ? AppSetting.IS_REPORT_EVENT_GRANTED >= 12 : AppSetting.IS_REPORT_EVENT_GRANTED >= 11) && Report?.IS_TRANSFER != -1;

        // Deleting needs an already saved report, a grant level of at least 13 and IS_TRANSFER not
        // equal to -1.
        public bool Deletable => !IsNewReport && AppSetting.IS_REPORT_EVENT_GRANTED >= 13 && Report?.IS_TRANSFER != -1;

        // The category currently picked. Every method uses it to index _Input and _ReportTitle, so
        // it must hold one of the ids set up in the constructor.
        public string TypeKey => _FindingInput.Value;

        // Raised after InputCollection is replaced, so the activity can redraw the visible fields.
        public event EventHandler InputCollectionChanged;

        // The inputs of the current category that the view shows. It is null until
        // ControllerLoaded ends by calling the change handler with the finding-type picker.
        public InputCollection InputCollection { get; private set; }

        //-----------------------------------------------------------

        public List<REPORT_EVENT_TYPE> ReportTypeList { get; } = AppSetting.REPORT_EVENT_TYPES;

        /// <summary>
        /// Location On Board
        /// </summary>
        public List<TELNORO_SYS_CODE> LocationList { get; private set; }

        /// <summary>
        /// Event Code
        /// </summary>
        public List<TELNORO_SYS_CODE> EventCodeList { get; private set; }

        /// <summary>
        /// NonConformity Type
        /// </summary>
        public List<TELNORO_SYS_CODE> NonConformityTypeList { get; private set; }

        /// <summary> 
        /// Immediate Cause
        /// </summary>
        public List<TELNORO_SYS_CODE> ImmediateCauseList { get; private set; }

        /// <summary>
        /// Suggestion Code
        /// </summary>
        public List<TELNORO_SYS_CODE> SuggestionCodeList { get; private set; }

        /// <summary>
        /// Improvement Action
        /// </summary>
        public List<TELNORO_SYS_CODE> ImprovementActionCodeList { get; private set; }

        /// <summary>
        /// Defect Type
        /// </summary>
        public List<TELNORO_REG_DEFECTS_TYPE> DefectTypeList { get; private set; }

        /// <summary>
        /// Defect Priority
        /// </summary>
        public List<TELNORO_REG_DEFECTS_PRIORITY> DefectPriorityList { get; private set; }

        /// <summary>
        /// Claim Type
        /// </summary>
        public List<TELNORO_REG_CLAIMS_TYPE> ClaimTypeList { get; private set; }

        /// <summary>
        /// RESPONSIBLE
        /// </summary>
        public List<TELNORO_SEC_USER> ResponsibleList { get; private set; }

        /// <summary>
        /// RESOURCE
        /// </summary>
        public List<TELNORO_SEC_USER> ResourceList { get; private set; }

        #endregion
        #region Constructor

        // A null report means a new report: Report becomes an empty REPORT_EVENT_INFO and
        // IsNewReport becomes true. A manager, when given, is placed on the shared document input.
        public FindingDetailController(REPORT_EVENT_INFO report = null, DocumentManager manager = null)
        {
            // Report is never null after this line, so later code can read Report.RPT_REC
            // directly.
            Report = report ?? new REPORT_EVENT_INFO();

            // These defaults fill the date fields of a new report. BindValueToItem and Submit
            // compare against them later, so they must not change after construction.
            DefaultStartDate = AppSetting.DEVICE_DATE_NOW;
            DefaultStartTime = AppSetting.DEVICE_NOW;
            DefaultEndDate = DefaultStartDate.AddDays(30);
            DefaultNCEndDate = DefaultStartDate.AddDays(AppSetting.REPORT_NC_OVERDUE);

            // Tested against the argument and not against Report, because Report was just replaced
            // by a new instance when the argument was null.
            IsNewReport = report == null;

            // A single document input and a single separator are placed in all seven category
            // dictionaries, so attachments survive a switch of finding type. Every other input
            // belongs to one category only.
            var _ReportDocumentInput = new DocumentInputData(this);
            var _SeparatorInput = new Separator();

            //-----------------------------------------------------------

            var findingInput = _FindingInput = new ItemPickerInputData(this, "Finding Type", "CATEGORY_ID", "DESCRIPTION")
            {
                List = ReportTypeList
            };

            // Without a manager the document input keeps whatever DocumentInputData sets up
            // itself. For an existing report, ControllerLoaded later sets the manager from the
            // loaded detail.
            if (manager != null)
            {
                _ReportDocumentInput.DocumentManager = manager;
            }

            //-----------------------------------------------------------       

            // ACCIDENT_AND_NEARMISS .............................
            _Input[AIType][FDField] = findingInput;
            // Each category repeats the description, documents and separator entries. Text typed
            // under one type is not carried over when the type changes, because each category has
            // its own description input.
            _Input[AIType][DetailField] = new TextLineInputData("Description", true);
            _Input[AIType][DocField] = _ReportDocumentInput;
            _Input[AIType][Separator] = _SeparatorInput;
            // A group of two children: index 0 is the date and index 1 is the time.
            // ControllerLoaded, BindValueToItem and the title handler all read them by these
            // positions, so the order must stay as it is.
            _Input[AIType][DateField] = new InputGroupData()
            {
                new DateTimeInputData(DateTimeStyle.Date, "Event Date", true){ Value = DefaultStartDate },
                new DateTimeInputData(DateTimeStyle.Time, "Local Time", true){ Value = DefaultStartTime }
            };
            // The Event Code list is set in ControllerLoaded. Until then the tree picker has no
            // entries.
            _Input[AIType][CATField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Event Code", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            // Location is not marked required and can be deselected, and Submit never checks it
            // for this category.
            _Input[AIType][LOCField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Location on Board", "REC_ID", "PARENT_REC", "DESCRIPTION")
            {
                AllowDeselect = true
            };
            // A multiple selection. Submit rejects the report when the bound INPUT_IMMEDIATE_CAUSE
            // has length 0.
            _Input[AIType][ICauseField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Multiple, "Immediate Cause", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            // The runtime type of List, here List<CORRECTIVE_ACTION_DETAIL>, is what the change
            // handler tests to decide whether the corrective or the improvement action controller
            // opens.
            _Input[AIType][CActionField] = new ActionInputGroupData("Corrective Action", "INPUT_ACTION_TAKEN", "INPUT_START_DATE", "INPUT_END_DATE", "INPUT_RESOURCES_NAME")
            {
                List = new List<CORRECTIVE_ACTION_DETAIL>()
            };
            // The Responsible list is filled in ControllerLoaded from GetResponsibleAsync.
            _Input[AIType][ResponsibleField] = new ItemPickerInputData(this, ResponsibleField, true, "USERID", "NAME");

            // NEAR_MISS ........................................        
            _Input[NAType][FDField] = findingInput;
            // Near-miss inputs mirror the accident set, apart from the time label. The title
            // handler and BindValueToItem treat both categories alike.
            _Input[NAType][DetailField] = new TextLineInputData("Description", true);
            _Input[NAType][DocField] = _ReportDocumentInput;
            _Input[NAType][Separator] = _SeparatorInput;
            _Input[NAType][DateField] = new InputGroupData()
            {
                new DateTimeInputData(DateTimeStyle.Date, "Event Date", true){ Value = DefaultStartDate },
                new DateTimeInputData(DateTimeStyle.Time, "Event Time", true){ Value = DefaultStartTime }
            };
            _Input[NAType][CATField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Event Code", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            _Input[NAType][LOCField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Location on Board", "REC_ID", "PARENT_REC", "DESCRIPTION")
            {
                AllowDeselect = true
            };
            _Input[NAType][ICauseField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Multiple, "Immediate Cause", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            _Input[NAType][CActionField] = new ActionInputGroupData("Corrective Action", "INPUT_ACTION_TAKEN", "INPUT_START_DATE", "INPUT_END_DATE", "INPUT_RESOURCES_NAME")
            {
                List = new List<CORRECTIVE_ACTION_DETAIL>()
            };
            _Input[NAType][ResponsibleField] = new ItemPickerInputData(this, ResponsibleField, true, "USERID", "NAME");

            // NON_CONFORMITY ...................................
            _Input[NCType][FDField] = findingInput;
            _Input[NCType][DetailField] = new TextLineInputData("Description", true);
            _Input[NCType][DocField] = _ReportDocumentInput;
            _Input[NCType][Separator] = _SeparatorInput;
            // Labelled with the CATField text, which is also the name Submit reports when
            // INPUT_CATEGORY is missing. It starts at false, which BindValueToItem maps to
            // category "1".
            _Input[NCType][MajorNCField] = new TitleRadioBooleanInputData(CATField, true, "Major Non-Conformity", "Non-Conformity") { Value = false };
            // Starts at false, which BindValueToItem maps to INPUT_VSL_OFF_SPECIFIC 1.
            _Input[NCType][SpecificField] = new TitleRadioBooleanInputData("Office/Vessel Specific", true, "Office", "Vessel") { Value = false };
            _Input[NCType][NCTypeField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Non-Conformity Type", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            // Non-conformity keeps the event date and time under EventDateField, because DateField
            // holds the issued and due dates. The title handler therefore watches EventDateField
            // for this category.
            _Input[NCType][EventDateField] = new InputGroupData()
            {
                new DateTimeInputData(DateTimeStyle.Date, "Event Date", true){ Value = DefaultStartDate },
                new DateTimeInputData(DateTimeStyle.Time, "Local Time", true){ Value = DefaultStartTime }
            };
            _Input[NCType][CATField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Event Code", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            _Input[NCType][LOCField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Location on Board", "REC_ID", "PARENT_REC", "DESCRIPTION")
            {
                AllowDeselect = true
            };
            _Input[NCType][ICauseField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Multiple, "Immediate Cause", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            // Unlike the accident and near-miss forms, the corrective action here is one text
            // line, so it is read with TextInput and not ActionInput.
            _Input[NCType][CActionField] = new TextLineInputData("Corrective Action", true, 4000);
            // The Resource picker exists only in this category, and ControllerLoaded fills only
            // this one.
            _Input[NCType][ResourceField] = new ItemPickerInputData(this, ResourceField, true, "USERID", "NAME");
            // Index 0 is the issued date and index 1 the due date. Submit requires the due date to
            // be no earlier than the issued date.
            _Input[NCType][DateField] = new InputGroupData()
            {
                new DateTimeInputData(DateTimeStyle.Date, "Issued Date", true){ Value = DefaultStartDate },
                new DateTimeInputData(DateTimeStyle.Date, "Due Date", true){ Value = DefaultNCEndDate }
            };
            _Input[NCType][ResponsibleField] = new ItemPickerInputData(this, ResponsibleField, true, "USERID", "NAME");

            // SUGGESTION_FOR_IMPROVEMENT .......................
            _Input[SFIType][FDField] = findingInput;
            _Input[SFIType][DetailField] = new TextLineInputData("Description", true);
            _Input[SFIType][DocField] = _ReportDocumentInput;
            _Input[SFIType][Separator] = _SeparatorInput;
            // For suggestions CATField holds the suggestion code tree, not the event code tree.
            _Input[SFIType][CATField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Suggestion Code", true, "REC_ID", "PARENT_REC", "DESCRIPTION");
            // Uses List<IMPROVEMENT_ACTION_DETAIL>, which sends taps on its items to
            // ImprovementActionDetailController.
            _Input[SFIType][IActionField] = new ActionInputGroupData("Improvement Action", "INPUT_DESCRIPTION", "INPUT_START_DATE", "INPUT_END_DATE", "INPUT_USER_NAME")
            {
                List = new List<IMPROVEMENT_ACTION_DETAIL>()
            };
            _Input[SFIType][ResponsibleField] = new ItemPickerInputData(this, ResponsibleField, true, "USERID", "NAME");

            // DEFE_MAIN_WQD_REPORT .............................
            _Input[DFType][FDField] = findingInput;
            _Input[DFType][DetailField] = new TextLineInputData("Description", true);
            _Input[DFType][DocField] = _ReportDocumentInput;
            _Input[DFType][Separator] = _SeparatorInput;
            // Index 0 is the failure date and index 1 the due date, which defaults to 30 days
            // later.
            _Input[DFType][DateField] = new InputGroupData()
            {
                new DateTimeInputData(DateTimeStyle.Date, "Date of Failure", true){ Value = DefaultStartDate },
                new DateTimeInputData(DateTimeStyle.Date, "Due Date", true){ Value = DefaultEndDate }
            };
            // A flat item picker, not a tree, so its list and value are reached through
            // PickerInput.
            _Input[DFType][CATField] = new ItemPickerInputData(this, "Defect Type", true, "TYPE_CODE", "TYPE_DESCRIPTION");
            // Free text, read through TextInput, unlike the tree location of other categories.
            _Input[DFType][LOCField] = new TextInputData("Place of Occurrence", 255);
            _Input[DFType][PriorityField] = new ItemPickerInputData(this, PriorityField, true, "PRIORITY_CODE", "PRIORITY_DESCRIPTION");

            // CLAIM_MAIN_WQD_REPORT ............................
            _Input[CMType][FDField] = findingInput;
            // Not marked required here, yet Submit still rejects a blank claim description.
            _Input[CMType][DetailField] = new TextLineInputData("Description");
            _Input[CMType][DocField] = _ReportDocumentInput;
            _Input[CMType][Separator] = _SeparatorInput;
            // A single date input rather than a group, so reads use DTInput(DateField) without an
            // index.
            _Input[CMType][DateField] = new DateTimeInputData(DateTimeStyle.Date, DateField, true){ Value =  DefaultStartDate };
            _Input[CMType][CATField] = new ItemPickerInputData(this, "Claim Type", true, "TYPE_CODE", "TYPE_DESCRIPTION");
            _Input[CMType][LOCField] = new TextInputData("Place of Occurrence", 255);

            // RM_DEFE_REPORT ...................................
            _Input[FDType][FDField] = findingInput;
            // The finding category has only a description, documents and a location, and Submit
            // runs no validation for it.
            _Input[FDType][DetailField] = new TextLineInputData("Description", 1868);
            _Input[FDType][DocField] = _ReportDocumentInput;
            _Input[FDType][Separator] = _SeparatorInput;
            _Input[FDType][LOCField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, "Location on Board", "REC_ID", "PARENT_REC", "DESCRIPTION")
            {
                AllowDeselect = true
            };
        }

        // Runs behind the loading indicator. It loads the shared pick lists, then either every
        // code list (new report) or only the current category's lists plus its stored detail
        // (existing report). Last, it calls the change handler so the first InputCollection and
        // title are built.
        protected override async void ControllerLoaded()
        {
            // Hide at the end runs only after the wrapped work has been awaited.
            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // Location, responsible and resource lists serve pickers in several categories, so
                // they are fetched for new and existing reports alike.
                LocationList = await ReportEvent.GetLocationAsync();
                ResponsibleList = await ReportEvent.GetResponsibleAsync();
                ResourceList = await ReportEvent.GetResourceAsync();

                // Location goes to the accident, near-miss, non-conformity and finding tree
                // pickers, and Responsible to accident, near-miss, non-conformity and suggestion.
                new string[] { AIType, NAType, NCType, FDType }.ForEach(x => _Input[x].TreePickerInput(LOCField).List = LocationList);
                new string[] { AIType, NAType, NCType, SFIType }.ForEach(x => _Input[x].PickerInput(ResponsibleField).List = ResponsibleList);
                _Input[NCType].PickerInput(ResourceField).List = ResourceList;

                // ------------------------------------------------------

                string id = Report?.RPT_REC;
                // Without a category id on the report, the finding category becomes the starting
                // type.
                string cat = Report?.CATEGORY_ID ?? FDType;

                // Must be set before the handler call at the end, which reads TypeKey to pick the
                // inputs to show.
                _FindingInput.Value = cat;

                // Only this category's inputs are disabled or filled below. The other categories
                // stay as the constructor left them.
                var input = _Input[cat];

                // Disables every input of the current category when the user may not edit.
                if (!Editable)
                {
                    input.ForEach(x => x.Value.Enabled = false);
                }

                // ------------------------------------------------------

                if (IsNewReport)
                {
                    // A new report may switch to any category, so every code list is fetched now.
                    EventCodeList = await ReportEvent.GetEventCodeAsync();
                    NonConformityTypeList = await ReportEvent.GetNonConformityTypeAsync();
                    ImmediateCauseList = await ReportEvent.GetImmediateCauseAsync();
                    SuggestionCodeList = await ReportEvent.GetSuggestionCodeAsync();
                    ImprovementActionCodeList = await ReportEvent.GetImprovementActionCodeAsync();
                    DefectTypeList = await ReportEvent.GetDefectTypeAsync();
                    DefectPriorityList = await ReportEvent.GetDefectPriorityAsync();
                    ClaimTypeList = await ReportEvent.GetClaimTypeAsync();

                    // The three categories whose title is computed start with the same title,
                    // built from no code, no location and the default date.
                    _ReportTitle[AIType] = _ReportTitle[NAType] = _ReportTitle[NCType] =
                        TELNORO.Mobile.Inspection.Report.GetReportTitle(null, null, DefaultStartDate);

                    // One list object is shared by the event code pickers of three categories.
                    _Input[AIType].TreePickerInput(CATField).List =
                        _Input[NAType].TreePickerInput(CATField).List =
                        _Input[NCType].TreePickerInput(CATField).List = EventCodeList;

                    _Input[AIType].TreePickerInput(ICauseField).List =
                        _Input[NAType].TreePickerInput(ICauseField).List =
                        _Input[NCType].TreePickerInput(ICauseField).List = ImmediateCauseList;

                    _Input[NCType].TreePickerInput(NCTypeField).List = NonConformityTypeList;
                    _Input[SFIType].TreePickerInput(CATField).List = SuggestionCodeList;
                    _Input[DFType].PickerInput(CATField).List = DefectTypeList;
                    _Input[DFType].PickerInput(PriorityField).List = DefectPriorityList;
                    _Input[CMType].PickerInput(CATField).List = ClaimTypeList;
                }
                else
                {
                    // An existing report cannot change type, since the finding picker is disabled
                    // below, so only this category's lists and detail are loaded.
                    switch (cat)
                    {
                        case AIType:
                        case NAType:
                        {
                            // Each assignment both keeps the list on the property and sets it as
                            // the picker's list.
                            input.TreePickerInput(CATField).List = EventCodeList = await ReportEvent.GetEventCodeAsync();
                            input.TreePickerInput(ICauseField).List = ImmediateCauseList = await ReportEvent.GetImmediateCauseAsync();

                            // Stored in _Report so that Exit and Submit later bind into, compare
                            // and save this same detail object.
                            var report = await ReportEvent.GetAccidentNearMissReportAsync(id);
                            _Report = report;

                            // Taken from the stored report rather than recomputed, until the user
                            // changes code, location or date.
                            _ReportTitle[cat] = report.INPUT_TITLE;                                         
                            input.TextInput(DetailField).Text = report.INPUT_DESCRIPTION;
                            input.DTInput(DateField, 0).Value = report.INPUT_EVENT_DATE;
                            // The stored local time is a string, so it goes through SetTime, not
                            // through Value.
                            input.DTInput(DateField, 1).SetTime(report.INPUT_LOCAL_TIME);
                            input.TreePickerInput(CATField).SetValue(report.INPUT_EVENT_CODE);
                            input.TreePickerInput(LOCField).SetValue(report.INPUT_LOC_ONBOARD);
                            input.TreePickerInput(ICauseField).SetValue(report.INPUT_IMMEDIATE_CAUSE);
                            input.ActionInput(CActionField).SetList(report.INPUT_CORRECTIVE_ACTION);
                            input.PickerInput(ResponsibleField).Value = report.INPUT_RESPONSIBLE;
                            // Replaces the document manager given to the constructor, if any, with
                            // one cloned from the loaded detail.
                            input.DocInput(DocField).DocumentManager = report.DOCUMENT_MANAGER.Clone();

                            break;
                        }

                        case NCType:
                        {
                            // Non-conformity needs three code trees: event code, immediate cause
                            // and non-conformity type.
                            input.TreePickerInput(CATField).List = EventCodeList = await ReportEvent.GetEventCodeAsync();
                            input.TreePickerInput(ICauseField).List = ImmediateCauseList = await ReportEvent.GetImmediateCauseAsync();
                            input.TreePickerInput(NCTypeField).List = NonConformityTypeList = await ReportEvent.GetNonConformityTypeAsync();

                            var report = await ReportEvent.GetNonConformityReportAsync(id);
                            _Report = report;

                            _ReportTitle[cat] = report.INPUT_TITLE;
                            input.TextInput(DetailField).Text = report.INPUT_DESCRIPTION;
                            // Stored "2" shows true and "1" shows false. Any other value leaves
                            // the radio unset, which Submit then rejects. BindValueToItem maps
                            // back the same way.
                            input.RadioBoolInput(MajorNCField).Value = report.INPUT_CATEGORY switch
                            {
                                "2" => true,
                                "1" => false,
                                _ => default(bool?)
                            };
                            // Stored 2 shows true and 1 shows false. Anything else leaves the
                            // choice unset.
                            input.RadioBoolInput(SpecificField).Value = report.INPUT_VSL_OFF_SPECIFIC switch
                            {
                                2 => true,
                                1 => false,
                                _ => default(bool?)
                            };
                            input.TreePickerInput(NCTypeField).SetValue(report.INPUT_NONCONFORMITY_CODE);
                            // Event date and time come from EventDateField. Issued and due dates
                            // come from DateField below.
                            input.DTInput(EventDateField, 0).Value = report.INPUT_EVENT_DATE;
                            input.DTInput(EventDateField, 1).SetTime(report.INPUT_LOCAL_TIME);
                            input.TreePickerInput(CATField).SetValue(report.INPUT_EVENT_CODE);
                            input.TreePickerInput(LOCField).SetValue(report.INPUT_LOC_ID);
                            input.TreePickerInput(ICauseField).SetValue(report.INPUT_IMMEDIATE_CAUSE);
                            input.TextInput(CActionField).Text = report.INPUT_ACTION_TAKEN;
                            input.PickerInput(ResourceField).Value = report.INPUT_RESOURCES;
                            input.DTInput(DateField, 0).Value = report.INPUT_ISSUED_DATE;
                            input.DTInput(DateField, 1).Value = report.INPUT_DUE_DATE;
                            input.PickerInput(ResponsibleField).Value = report.INPUT_RESPONSIBLE;
                            input.DocInput(DocField).DocumentManager = report.DOCUMENT_MANAGER.Clone();

                            break;
                        }

                        case SFIType:
                        {
                            // This list feeds no picker here. It is passed to
                            // ImprovementActionDetailController when an action is added or opened.
                            ImprovementActionCodeList = await ReportEvent.GetImprovementActionCodeAsync();
                            input.TreePickerInput(CATField).List = SuggestionCodeList = await ReportEvent.GetSuggestionCodeAsync();

                            var report = await ReportEvent.GetSFIReportAsync(id);
                            _Report = report;

                            // The suggestion description is filled from INPUT_COMMENTS.
                            input.TextInput(DetailField).Text = report.INPUT_COMMENTS;
                            input.TreePickerInput(CATField).SetValue(report.INPUT_SUGGEST_CODE);
                            input.ActionInput(IActionField).SetList(report.INPUT_IMPROVEMENT_ACTION);
                            input.PickerInput(ResponsibleField).Value = report.INPUT_RESPONSIBLE;
                            input.DocInput(DocField).DocumentManager = report.DOCUMENT_MANAGER.Clone();

                            break;
                        }

                        case DFType:
                        {
                            // Defect type and priority use flat pickers, so values are set
                            // directly rather than through SetValue.
                            input.PickerInput(CATField).List = DefectTypeList = await ReportEvent.GetDefectTypeAsync();
                            input.PickerInput(PriorityField).List = DefectPriorityList = await ReportEvent.GetDefectPriorityAsync();

                            var report = await ReportEvent.GetDefectReportAsync(id);
                            _Report = report;

                            input.TextInput(DetailField).Text = report.INPUT_DEFECT_FREETEXT;
                            input.DTInput(DateField, 0).Value = report.INPUT_DATE_OCCUR;
                            input.DTInput(DateField, 1).Value = report.INPUT_DUE_DATE;
                            input.PickerInput(CATField).Value = report.INPUT_TYPE_CODE;
                            input.TextInput(LOCField).Text = report.INPUT_PLACE;
                            input.PickerInput(PriorityField).Value = report.INPUT_PRIORITY_CODE;
                            input.DocInput(DocField).DocumentManager = report.DOCUMENT_MANAGER.Clone();

                            break;
                        }

                        case CMType:
                        {
                            input.PickerInput(CATField).List = ClaimTypeList = await ReportEvent.GetClaimTypeAsync();

                            var report = await ReportEvent.GetClaimReportAsync(id);
                            _Report = report;

                            input.TextInput(DetailField).Text = report.INPUT_CLAIM_FREETEXT;
                            // The single claim date input is set without a child index.
                            input.DTInput(DateField).Value = report.INPUT_DATE_OCCUR;
                            input.PickerInput(CATField).Value = report.INPUT_TYPE_CODE;
                            input.TextInput(LOCField).Text = report.INPUT_PLACE;
                            input.DocInput(DocField).DocumentManager = report.DOCUMENT_MANAGER.Clone();

                            break;
                        }

                        case FDType:
                        {
                            // No code list is fetched, because the location list was already set
                            // above.
                            var report = await ReportEvent.GetFindingReportAsync(id);
                            _Report = report;

                            input.TextInput(DetailField).Text = report.INPUT_DESCRIPTION;
                            input.TreePickerInput(LOCField).SetValue(report.INPUT_LOC_ID);
                            input.DocInput(DocField).DocumentManager = report.DOCUMENT_MANAGER.Clone();

                            break;
                        }
                    }
                }

                // The finding type can be changed only while the report is new.
                _FindingInput.Enabled = IsNewReport;

                // Called directly with the finding picker so the handler builds the first
                // InputCollection, subscribes to it and sets the title. It must come after every
                // list and value above is in place.
                Collection_InputPropertyChanged(null, _FindingInput, nameof(_FindingInput.Value));
            }, new object[] { Activity, MethodBase.GetCurrentMethod() });

            TELNOROIndicator.Hide();
        }

        #endregion
        #region Command

        // OK / YES
        public async void Submit()
        {             
            // Submit binds the current inputs into _Report, fills untouched defaults for new
            // reports, and validates the required fields in order, stopping at the first failure.
            // It then saves through the matching ReportEvent call, notifies listeners and closes
            // the screen.
            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                // Stays 0 when no case matches, and then no change event is raised.
                int result = default;
                string cat = TypeKey;
                var input = _Input[TypeKey];

                // Must run first: it creates or updates _Report from the inputs, and the casts
                // below rely on it matching the current category.
                BindValueToItem();

                switch (cat)
                {
                    case AIType:
                    case NAType:
                    {
                        // BindValueToItem has just set _Report to a REPORT_AI_NA_DETAIL for these
                        // categories, so the cast matches.
                        var report = (REPORT_AI_NA_DETAIL)_Report;

                        if (IsNewReport)
                        {
                            // BindValueToItem nulls values still equal to the defaults. For a new
                            // report they are restored here. Example: the date left at
                            // DefaultStartDate becomes null, then DefaultStartDate again, and
                            // passes the check below.
                            if (report.INPUT_EVENT_DATE == null) { report.INPUT_EVENT_DATE = DefaultStartDate; }
                            if (report.INPUT_LOCAL_TIME == null) { report.INPUT_LOCAL_TIME = DefaultStartTime.ToString("HH:mm"); }
                        }

                        // The checks run in this order, so the user sees only the first missing
                        // field each time.
                        if (report.INPUT_DESCRIPTION.IsNullOrWhiteSpace()) { Utilities.ThrowField("Description"); }
                        if (report.INPUT_EVENT_DATE == null) { Utilities.ThrowSelection("Event Date"); }
                        if (report.INPUT_LOCAL_TIME == null) { Utilities.ThrowSelection("Local Time"); }
                        if (report.INPUT_EVENT_CODE == null) { Utilities.ThrowSelection("Event Code"); }
                        if (report.INPUT_IMMEDIATE_CAUSE.Length == 0) { Utilities.ThrowSelection("Immediate Cause"); }
                        if (report.INPUT_RESPONSIBLE == null) { Utilities.ThrowSelection(ResponsibleField); }
                        // Reading .Value relies on the null check above having stopped execution.
                        // A date in 1900 or earlier is rejected.
                        if (report.INPUT_EVENT_DATE.Value.Year <= 1900) { throw new InputException($"Event Date cannot be below than 1900"); }

                        // Saves the header Report and the detail together, stamped with the
                        // current time in the configured zone.
                        result = await ReportEvent.ExecuteAccidentNearMissReportAsync(Report, report, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case NCType:
                    {
                        var report = (REPORT_NC_DETAIL)_Report;

                        if (IsNewReport)
                        {
                            // Restores the four untouched non-conformity defaults. Example: a due
                            // date left at DefaultNCEndDate goes null in binding and comes back
                            // here.
                            if (report.INPUT_EVENT_DATE == null) { report.INPUT_EVENT_DATE = DefaultStartDate; }
                            if (report.INPUT_LOCAL_TIME == null) { report.INPUT_LOCAL_TIME = DefaultStartTime.ToString("HH:mm"); }
                            if (report.INPUT_ISSUED_DATE == null) { report.INPUT_ISSUED_DATE = DefaultStartDate; }
                            if (report.INPUT_DUE_DATE == null) { report.INPUT_DUE_DATE = DefaultNCEndDate; }
                        }

                        if (report.INPUT_DESCRIPTION.IsNullOrWhiteSpace()) { Utilities.ThrowField("Description"); }
                        if (report.INPUT_CATEGORY == null) { Utilities.ThrowSelection(CATField); }
                        if (report.INPUT_VSL_OFF_SPECIFIC == null) { Utilities.ThrowSelection("Office/Vessel Specific"); }
                        if (report.INPUT_NONCONFORMITY_CODE == null) { Utilities.ThrowSelection("Non-Conformity Type"); }
                        if (report.INPUT_EVENT_DATE == null) { Utilities.ThrowSelection("Event Date"); }
                        if (report.INPUT_LOCAL_TIME == null) { Utilities.ThrowSelection("Local Time"); }
                        if (report.INPUT_EVENT_CODE == null) { Utilities.ThrowSelection("Event Code"); }
                        if (report.INPUT_IMMEDIATE_CAUSE.Length == 0) { Utilities.ThrowSelection("Immediate Cause"); }
                        if (report.INPUT_ACTION_TAKEN.IsNullOrWhiteSpace()) { Utilities.ThrowField("Corrective Action"); }
                        if (report.INPUT_RESOURCES == null) { Utilities.ThrowSelection(ResourceField); }
                        if (report.INPUT_ISSUED_DATE == null) { Utilities.ThrowSelection("Issued Date"); }
                        if (report.INPUT_DUE_DATE == null) { Utilities.ThrowSelection("Due Date"); }
                        if (report.INPUT_RESPONSIBLE == null) { Utilities.ThrowSelection(ResponsibleField); }
                        // Both dates are non-null by this point. Issued 10 May with due 9 May is
                        // rejected, and equal dates pass.
                        if (report.INPUT_DUE_DATE < report.INPUT_ISSUED_DATE) { throw new InputException($"Due Date must not be before Issued Date"); }
                        if (report.INPUT_ISSUED_DATE.Value.Year <= 1900) { throw new InputException($"Issued Date cannot be below than 1900"); }

                        result = await ReportEvent.ExecuteNonConformityReportAsync(Report, report, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case SFIType:
                    {
                        var report = (REPORT_SFI_DETAIL)_Report;

                        // Suggestions have no dates, so there are no defaults to restore.
                        if (report.INPUT_COMMENTS.IsNullOrWhiteSpace()) { Utilities.ThrowField("Description"); }
                        if (report.INPUT_SUGGEST_CODE == null) { Utilities.ThrowSelection("Suggestion Code"); }
                        if (report.INPUT_RESPONSIBLE == null) { Utilities.ThrowSelection(ResponsibleField); }

                        result = await ReportEvent.ExecuteSFIReportAsync(Report, report, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case DFType:
                    {
                        var report = (REPORT_DEFECT_DETAIL)_Report;

                        if (IsNewReport)
                        {
                            // Restores the failure date and the 30-day due date when they were
                            // left untouched.
                            if (report.INPUT_DATE_OCCUR == null) { report.INPUT_DATE_OCCUR = DefaultStartDate; }
                            if (report.INPUT_DUE_DATE == null) { report.INPUT_DUE_DATE = DefaultEndDate; }
                        }

                        if (report.INPUT_DEFECT_FREETEXT.IsNullOrWhiteSpace()) { Utilities.ThrowField("Description"); }
                        if (report.INPUT_DATE_OCCUR == null) { Utilities.ThrowSelection("Date of Failure"); }
                        if (report.INPUT_DUE_DATE == null) { Utilities.ThrowSelection("Due Date"); }
                        if (report.INPUT_TYPE_CODE == null) { Utilities.ThrowSelection("Defect Type"); }
                        if (report.INPUT_PRIORITY_CODE == null) { Utilities.ThrowSelection(PriorityField); }
                        // A due date earlier than the failure date is rejected, and the same day
                        // passes.
                        if (report.INPUT_DUE_DATE < report.INPUT_DATE_OCCUR) { throw new InputException($"Due Date must not be before Date of Failure"); }
                        if (report.INPUT_DATE_OCCUR.Value.Year <= 1900) { throw new InputException($"Date of Failure cannot be below than 1900"); }

                        result = await ReportEvent.ExecuteDefectReportAsync(Report, report, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case CMType:
                    {
                        var report = (REPORT_CLAIM_DETAIL)_Report;

                        if (IsNewReport)
                        {
                            // Only the single claim date has a default to restore.
                            if (report.INPUT_DATE_OCCUR == null) { report.INPUT_DATE_OCCUR = DefaultStartDate; }
                        }

                        if (report.INPUT_CLAIM_FREETEXT.IsNullOrWhiteSpace()) { Utilities.ThrowField("Description"); }
                        // The missing-date message uses the DateField text.
                        if (report.INPUT_DATE_OCCUR == null) { Utilities.ThrowSelection(DateField); }
                        if (report.INPUT_TYPE_CODE == null) { Utilities.ThrowSelection("Claim Type"); }
                        if (report.INPUT_DATE_OCCUR.Value.Year <= 1900) { throw new InputException($"Date cannot be below than 1900"); }

                        result = await ReportEvent.ExecuteClaimReportAsync(Report, report, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case FDType:
                    {
                        var report = (REPORT_FINDING_DETAIL)_Report;

                        // The finding category is saved without any field validation.
                        result = await ReportEvent.ExecuteFindingReportAsync(Report, report, AppSetting.TIME_ZONE.Now);

                        break;
                    }
                }

                // Set after any of the saves, from the display text of the picked type.
                Report.REPORT_TYPE = _FindingInput.Text;

                // A nonzero result raises the change event with 12 for a new report and 11 for an
                // existing one.
                if (result != default)
                {
                    Configuration.InvokeReportEventChanged(IsNewReport ? 12 : 11, Report);
                }

                // Cleared so code running after this point treats the report as saved.
                IsNewReport = false;

                // Leaves the screen once the save has finished, whatever the result.
                UIActivity.PopOrFinishActivity();
            }, new object[] { Activity, MethodBase.GetCurrentMethod() });

            TELNOROIndicator.Hide();
        }

        public async void Delete()
        {
            // Returns without prompting when deletion is not allowed. The confirmation dialog is
            // awaited only when Deletable is true.
            if (!Deletable || !await UIAlertDialog.AlertConfirmationAsync(MainActivity)) 
            { 
                return; 
            }

            TELNOROIndicator.ShowLoading();

            await ApplicationController.ConEx.ExceptionAsync(async () =>
            {
                int result = default;
                // Report is the saved header here, since Deletable requires the report not to be
                // new.
                string id = Report.RPT_REC;
                string cat = TypeKey;

                // TypeKey cannot change for a saved report, so it still names the category that
                // was loaded.
                switch (cat)
                {
                    case AIType:
                    case NAType:
                    {                                       
                        result = await ReportEvent.DeleteAccidentNearMissReportAsync(id, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case NCType:
                    {
                        result = await ReportEvent.DeleteNonConformityReportAsync(id, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case SFIType:
                    {
                        result = await ReportEvent.DeleteSFIReportAsync(id, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case DFType:
                    {
                        result = await ReportEvent.DeleteDefectReportAsync(id, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case CMType:
                    {
                        result = await ReportEvent.DeleteClaimReportAsync(id, AppSetting.TIME_ZONE.Now);

                        break;
                    }

                    case FDType:
                    {
                        result = await ReportEvent.DeleteFindingReportAsync(id, AppSetting.TIME_ZONE.Now);

                        break;
                    }
                }

                // A nonzero result raises the change event with 13.
                if (result != default)
                {
                    Configuration.InvokeReportEventChanged(13, Report);
                }

                // Leaves the screen after the delete call, whatever the result.
                UIActivity.PopOrFinishActivity();
            }, new object[] { Activity, MethodBase.GetCurrentMethod() });

            TELNOROIndicator.Hide();
        }

        // BACK / CANCEL
        public async void Exit()
        {
            // Exit binds the inputs first, then leaves at once when editing is not allowed or
            // HasChanges returns false. Otherwise it asks whether to save.
            await ApplicationController.ConEx.ExceptionAsync(async () => 
            {
                // Without this binding, edits made since the last bind would not count as changes.
                BindValueToItem();

                if (!Editable || !_Report.HasChanges())
                {
                    UIActivity.PopOrFinishActivity();
                }
                else if (await UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to save the changes?"))
                {
                    // Submit is async void and not awaited. It shows its own indicator and closes
                    // the screen once it has finished.
                    Submit();
                }
                else
                {
                    // Calls Revert on the bound detail, then leaves when the user declines to
                    // save.
                    _Report.Revert();
                    UIActivity.PopOrFinishActivity();
                }
            }, new object[] { Activity, MethodBase.GetCurrentMethod() });
        }

        #endregion
        #region Privates

        // BindValueToItem copies the current category's inputs into _Report. It reuses _Report
        // when it already has the matching detail type and otherwise creates a fresh one. For new
        // reports it turns values still equal to their defaults back into null.
        private void BindValueToItem()
        {
            // When editing is not allowed, _Report keeps whatever ControllerLoaded stored.
            if (!Editable) { return; }

            var cat = TypeKey;
            var input = _Input[cat];

            switch (cat)
            {
                case AIType:
                case NAType:
                {
                    // The as cast yields null when _Report holds another category's type.
                    // Switching the type on a new report therefore starts a new, empty detail of
                    // the picked type.
                    var report = _Report as REPORT_AI_NA_DETAIL ?? new REPORT_AI_NA_DETAIL();

                    _Report = report;

                    report.CATEGORY_ID = cat;
                    report.INPUT_TITLE = _ReportTitle[cat];
                    // The input objects are assigned directly, so their types convert to the
                    // detail's field types.
                    report.INPUT_DESCRIPTION = input.TextInput(DetailField);
                    report.INPUT_EVENT_CODE = input.TreePickerInput(CATField);
                    report.INPUT_LOC_ONBOARD = input.TreePickerInput(LOCField);
                    report.INPUT_IMMEDIATE_CAUSE = input.TreePickerInput(ICauseField);
                    report.INPUT_CORRECTIVE_ACTION = input.ActionInput(CActionField).CloneList<CORRECTIVE_ACTION_DETAIL>();
                    report.INPUT_RESPONSIBLE = input.PickerInput(ResponsibleField);
                    report.DOCUMENT_MANAGER = input.DocInput(DocField).DocumentManager;
                    report.INPUT_EVENT_DATE = input.DTInput(DateField, 0);
                    // Stored as HH:mm text, or null when no time is set.
                    report.INPUT_LOCAL_TIME = input.DTInput(DateField, 1).Value?.ToString("HH:mm");

                    if (IsNewReport)
                    {
                        report.TITLE = report.INPUT_TITLE;
                        // Nulls an untouched default, so HasChanges in Exit sees no edit. Times
                        // are compared as HH:mm: a default of 09:41:27 matches a picked 09:41 and
                        // is nulled too.
                        if (report.INPUT_EVENT_DATE == DefaultStartDate) { report.INPUT_EVENT_DATE = null; }
                        if (report.INPUT_LOCAL_TIME == DefaultStartTime.ToString("HH:mm")) { report.INPUT_LOCAL_TIME = null; }
                    }

                    break;
                }

                case NCType:
                {
                    bool? major = input.RadioBoolInput(MajorNCField);
                    bool? specific = input.RadioBoolInput(SpecificField);

                    var report = _Report as REPORT_NC_DETAIL ?? new REPORT_NC_DETAIL();

                    _Report = report;

                    report.CATEGORY_ID = cat;
                    report.INPUT_TITLE = _ReportTitle[cat];
                    report.INPUT_DESCRIPTION = input.TextInput(DetailField);
                    // The reverse of the mapping in ControllerLoaded: true gives "2", false gives
                    // "1", unset gives null, which Submit rejects.
                    report.INPUT_CATEGORY = major switch
                    {
                        true => "2",
                        false => "1",
                        _ => default(string)
                    };
                    // True gives 2, false gives 1, unset gives null.
                    report.INPUT_VSL_OFF_SPECIFIC = specific switch
                    {
                        true => 2,
                        false => 1,
                        _ => default(decimal?)
                    };
                    report.INPUT_NONCONFORMITY_CODE = input.TreePickerInput(NCTypeField);
                    report.INPUT_EVENT_CODE = input.TreePickerInput(CATField);
                    report.INPUT_LOC_ID = input.TreePickerInput(LOCField);
                    report.INPUT_IMMEDIATE_CAUSE = input.TreePickerInput(ICauseField);
                    report.INPUT_ACTION_TAKEN = input.TextInput(CActionField);
                    report.INPUT_RESOURCES = input.PickerInput(ResourceField);
                    report.INPUT_RESPONSIBLE = input.PickerInput(ResponsibleField);
                    report.DOCUMENT_MANAGER = input.DocInput(DocField).DocumentManager;
                    // Event date and time come from EventDateField, issued and due dates from
                    // DateField, matching the constructor layout.
                    report.INPUT_EVENT_DATE = input.DTInput(EventDateField, 0);
                    report.INPUT_LOCAL_TIME = input.DTInput(EventDateField, 1).Value?.ToString("HH:mm");
                    report.INPUT_ISSUED_DATE = input.DTInput(DateField, 0);
                    report.INPUT_DUE_DATE = input.DTInput(DateField, 1);

                    if (IsNewReport)
                    {
                        report.TITLE = report.INPUT_TITLE;
                        // A new non-conformity also sets its header CATEGORY to "1" and
                        // VSL_OFF_SPECIFIC to 1, whatever the radios show.
                        report.CATEGORY = "1";
                        report.VSL_OFF_SPECIFIC = 1;
                        if (report.INPUT_EVENT_DATE == DefaultStartDate) { report.INPUT_EVENT_DATE = null; }
                        if (report.INPUT_LOCAL_TIME == DefaultStartTime.ToString("HH:mm")) { report.INPUT_LOCAL_TIME = null; }
                        if (report.INPUT_ISSUED_DATE == DefaultStartDate) { report.INPUT_ISSUED_DATE = null; }
                        // A due date still equal to DefaultNCEndDate counts as untouched and is
                        // nulled. Submit restores it.
                        if (report.INPUT_DUE_DATE == DefaultNCEndDate) { report.INPUT_DUE_DATE = null; }
                    }

                    break;
                }

                case SFIType:
                {
                    var report = _Report as REPORT_SFI_DETAIL ?? new REPORT_SFI_DETAIL();

                    _Report = report;

                    report.CATEGORY_ID = cat;
                    // The suggestion title and comments both take the description text.
                    report.INPUT_TITLE = input.TextInput(DetailField);
                    report.INPUT_COMMENTS = input.TextInput(DetailField);
                    report.INPUT_SUGGEST_CODE = input.TreePickerInput(CATField);
                    report.INPUT_IMPROVEMENT_ACTION = input.ActionInput(IActionField).CloneList<IMPROVEMENT_ACTION_DETAIL>();
                    report.INPUT_RESPONSIBLE = input.PickerInput(ResponsibleField);
                    report.DOCUMENT_MANAGER = input.DocInput(DocField).DocumentManager;

                    if (IsNewReport)
                    {
                        report.TITLE = report.INPUT_TITLE;
                    }

                    break;
                }

                case DFType:
                {
                    var report = _Report as REPORT_DEFECT_DETAIL ?? new REPORT_DEFECT_DETAIL();

                    _Report = report;

                    report.CATEGORY_ID = cat;
                    report.INPUT_DEFECT_FREETEXT = input.TextInput(DetailField);
                    report.INPUT_TYPE_CODE = input.PickerInput(CATField);
                    report.INPUT_PLACE = input.TextInput(LOCField);
                    report.INPUT_PRIORITY_CODE = input.PickerInput(PriorityField);
                    report.DOCUMENT_MANAGER = input.DocInput(DocField).DocumentManager;
                    report.INPUT_DATE_OCCUR = input.DTInput(DateField, 0);
                    report.INPUT_DUE_DATE = input.DTInput(DateField, 1);

                    if (IsNewReport)
                    {
                        // Both defect dates are nulled when they still equal their defaults, for
                        // Submit to restore.
                        if (report.INPUT_DATE_OCCUR == DefaultStartDate) { report.INPUT_DATE_OCCUR = null; }
                        if (report.INPUT_DUE_DATE == DefaultEndDate) { report.INPUT_DUE_DATE = null; }
                    }

                    break;
                }

                case CMType:
                {
                    var report = _Report as REPORT_CLAIM_DETAIL ?? new REPORT_CLAIM_DETAIL();

                    _Report = report;

                    report.CATEGORY_ID = cat;
                    report.INPUT_CLAIM_FREETEXT = input.TextInput(DetailField);
                    report.INPUT_TYPE_CODE = input.PickerInput(CATField);
                    report.INPUT_PLACE = input.TextInput(LOCField);
                    report.DOCUMENT_MANAGER = input.DocInput(DocField).DocumentManager;
                    report.INPUT_DATE_OCCUR = input.DTInput(DateField);

                    if (IsNewReport)
                    {
                        // The single claim date is nulled when it still equals DefaultStartDate.
                        if (report.INPUT_DATE_OCCUR == DefaultStartDate) { report.INPUT_DATE_OCCUR = null; }
                    }

                    break;
                }

                case FDType:
                {
                    // The finding detail carries only description, location and documents.
                    var report = _Report as REPORT_FINDING_DETAIL ?? new REPORT_FINDING_DETAIL();

                    _Report = report;

                    report.CATEGORY_ID = cat;
                    report.INPUT_DESCRIPTION = input.TextInput(DetailField);
                    report.INPUT_LOC_ID = input.TreePickerInput(LOCField);
                    report.DOCUMENT_MANAGER = input.DocInput(DocField).DocumentManager;

                    break;
                }
            }
        }

        #endregion
        #region Event

        // The handler receives change notices from the current InputCollection, and
        // ControllerLoaded also calls it directly. It tests the changed input by reference, top to
        // bottom, and the first match wins. Title sources rebuild the stored title, the finding
        // picker rebuilds the visible collection, and action inputs open or remove action details.
        private async void Collection_InputPropertyChanged(object sender, InputData data, string name)
        {
            // Compares against the accident category's own input objects. DTInput(DateField, 0) is
            // the date child of its date group.
            if (data == _Input[AIType][CATField] || data == _Input[AIType][LOCField] || data == _Input[AIType].DTInput(DateField, 0))
            {
                var input = _Input[AIType];

                // The title is built from the event code text, the location text and the event
                // date.
                _ReportTitle[AIType] = TELNORO.Mobile.Inspection.Report.GetReportTitle(input.TreePickerInput(CATField).Text, input.TreePickerInput(LOCField).Text, input.DTInput(DateField, 0));

                // The title is always stored, but shown only when this category is the current
                // one, so a later switch to it shows the updated title.
                if (TypeKey == AIType) { IActivity.ReportTitle = _ReportTitle[AIType]; }
            }
            else if (data == _Input[NAType][CATField] || data == _Input[NAType][LOCField] || data == _Input[NAType].DTInput(DateField, 0))
            {
                var input = _Input[NAType];

                // Same rebuild as for accidents, using the near-miss inputs.
                _ReportTitle[NAType] = TELNORO.Mobile.Inspection.Report.GetReportTitle(input.TreePickerInput(CATField).Text, input.TreePickerInput(LOCField).Text, input.DTInput(DateField, 0));

                if (TypeKey == NAType) { IActivity.ReportTitle = _ReportTitle[NAType]; }
            }
            else if (data == _Input[NCType][NCTypeField] || data == _Input[NCType][LOCField] || data == _Input[NCType].DTInput(EventDateField, 0))
            {
                var input = _Input[NCType];

                _ReportTitle[NCType] = TELNORO.Mobile.Inspection.Report.GetReportTitle(input.TreePickerInput(NCTypeField).Text, input.TreePickerInput(LOCField).Text, input.DTInput(EventDateField, 0));

                if (TypeKey == NCType) { IActivity.ReportTitle = _ReportTitle[NCType]; }
            }
            else if (data == _FindingInput)
            {
                // Unsubscribing first keeps a replaced collection from still calling this handler.
                if (InputCollection != null)
                {
                    InputCollection.InputPropertyChanged -= Collection_InputPropertyChanged;
                }

                // Categories other than accident, near-miss and non-conformity keep a null title
                // unless a loaded report set one.
                IActivity.ReportTitle = _ReportTitle[TypeKey];
                // The collection lists the current category's inputs in the order the
                // InputDictionary enumerates them.
                InputCollection = new InputCollection(_Input[TypeKey].ToList(x => x.Value));
                InputCollection.InputPropertyChanged += Collection_InputPropertyChanged;

                // Invoked on every type change, including the first call from ControllerLoaded.
                InputCollectionChanged.Invoke(this, EventArgs.Empty);
            }
            else if (data is ActionInputGroupData action && name == nameof(action.Add))
            {
                // Fires on the group's Add notice; nameof(action.Add) yields "Add".
                var input = _Input[TypeKey];

                // A List<CORRECTIVE_ACTION_DETAIL> opens the corrective action editor. Any other
                // list opens the improvement editor, which also takes the improvement code list.
                // The group's Add method is passed so a new item lands in this category's list.
                RootController controller = action.List is List<CORRECTIVE_ACTION_DETAIL>
                    ? new CorrectiveActionDetailController(ResponsibleList, null, Editable, input.ActionInput(CActionField).Add)
                    : (RootController)new ImprovementActionDetailController(ImprovementActionCodeList, ResponsibleList, null, Editable, input.ActionInput(IActionField).Add);

                UIActivity.PushOrStartActivity(controller);
            }
            else if (data is ActionInputGroupData.ActionInputData action_click && name == "Click")
            {
                var input = _Input[TypeKey];

                // Opens the tapped item. Source is cast to the detail type matching its parent
                // list, and Reset and Remove are passed so edits or removal go back to this
                // category's action group.
                RootController controller = action_click.Parent.List is List<CORRECTIVE_ACTION_DETAIL>
                    ? new CorrectiveActionDetailController(ResponsibleList, (CORRECTIVE_ACTION_DETAIL)action_click.Source, Editable, input.ActionInput(CActionField).Reset, input.ActionInput(CActionField).Remove)
                    : (RootController)new ImprovementActionDetailController(ImprovementActionCodeList, ResponsibleList, (IMPROVEMENT_ACTION_DETAIL)action_click.Source, Editable, input.ActionInput(IActionField).Reset, input.ActionInput(IActionField).Remove);

                UIActivity.PushOrStartActivity(controller);
            }
            else if (data is ActionInputGroupData.ActionInputData action_delete && name == "Delete" && await UIAlertDialog.AlertConfirmationAsync(MainActivity))
            {
                // Reached only for a Delete notice, because the confirmation dialog runs after the
                // first two tests pass. Declining leaves the item in place.
                action_delete.RemoveFromParent();
            }
        }

        // This overload matches the InputCollection event's signature, which is why += and -= pick
        // it. It drops position and passes only the property name.
        private void Collection_InputPropertyChanged(object sender, InputData data, int position, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Collection_InputPropertyChanged(sender, data, e.PropertyName);
        }

        #endregion
    }
}
