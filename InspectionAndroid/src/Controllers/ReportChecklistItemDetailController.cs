/*
 * Drives a screen that edits checklist items of one report, one item at a time, through a shared
 * set of field editors. The constructors store the item list and call Initial, which builds the
 * editors and four field layouts. ControllerLoaded then copies the current Item into the editors.
 * Next, Previous, SetItem and ApplyCategoryIndex first write the editors back into the current
 * Item, then switch Item and refill the view. Each item opened is added to a visited list, and
 * Submit and Exit act only on that list. Changing the category swaps the active layout and raises
 * InputCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Android.Framework.Core.Attribute;
using Android.Framework.Core.UIKit;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Style.Android;
using static TELNORO.Style.Android.TreeViewPickerController;
using InspectionAndroid.Activities;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using InspectionAndroid.Interfaces;
using InspectionAndroid.Models;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(ReportChecklistItemDetailActivity), Plugin.DeviceInfo.Abstractions.Idiom.Phone, Plugin.DeviceInfo.Abstractions.Idiom.Tablet)]
    public class ReportChecklistItemDetailController : RootController<IReset>
    {
        /// <summary>
        /// These four values serve both as category picker positions (compared with
        /// INPUT_CATEGORY_INDEX and placed in the disabled-position arrays) and as indexes into
        /// _InputCollection, whose layouts Initial adds in this same order.
        /// </summary>
        public const int NewItemIndex = 0;

        public const int LooseItemIndex = 1;

        public const int ItemIndex = 2;

        public const int ExtraItemIndex = 3;

        /// <summary>
        /// Keys into _Input. CreateInputCollection looks each one up, so a key used in a layout
        /// must already have an editor assigned in Initial.
        /// </summary>
        public const string CodeField = "Code";

        public const string DescriptionField = "Description";

        public const string CategoryField = "Category";

        public const string CommentField = "Comment";

        public const string DocumentField = "Document";

        public const string LocationField = "Location";

        public const string RatingField = "Rating";

        public const string ActionField = "Action";

        public const string ResourceField = "Resource";

        public const string DateField = "Date";

        public const string Separator = "Separator";

        /// <summary>
        /// Holds one editor per field key. All four layouts share these same editor instances, so
        /// switching layouts keeps whatever values are already entered.
        /// </summary>
        private InputDictionary _Input = new InputDictionary();

        /// <summary>
        /// Filled in Initial with four layouts: new item, loose item, short item form, full item
        /// form.
        /// </summary>
        private List<InputCollection> _InputCollection = new List<InputCollection>();

        /// <summary>
        /// Used only to find the parent section's EXTRA_DESCRIPTION for Navigation.
        /// </summary>
        public List<CHECKLIST> _SectionList;

        /// <summary>
        /// Its order defines Next and Previous. HasNext and HasPrevious locate the current Item in
        /// it with IndexOf.
        /// </summary>
        public List<CHECKLIST_ITEM> _ItemList;

        /// <summary>
        /// Every item shown since construction, each added once. Submit fills dates, validates,
        /// saves and reverts only these, so items never opened are left untouched.
        /// </summary>
        public List<CHECKLIST_ITEM> _VisitedItemList;

        /// <summary>
        /// Keeps a typed reference to the category picker, because ResetItem, BindValueToItem,
        /// ApplyCategoryIndex and the change handler all use it directly.
        /// </summary>
        private ItemPickerInputData _CategoryInput;

        /// <summary>
        /// Pairs each ReportChecklist.CategoryList entry with its position, so a picked value
        /// equals the index compared against the constants above.
        /// </summary>
        public List<ItemPickerInstance> CategoryList { get; } = ReportChecklist.CategoryList.Select((x, i) => new ItemPickerInstance(i, x)).ToList();

        public REPORT_INFO Report {  get; }

        public CHECKLIST_ITEM Item { get; private set; }

        public string ReportTypeName { get; private set; }

        public DateTime DefaultIssuedDate { get; private set; }

        public DateTime DefaultDueDate { get; private set; }

        /// <summary>
        /// A loose item counts as new only while it has no TRX_RECID.
        /// </summary>
        public bool IsNewItem => Item.TRX_RECID == null && IsLooseItem;

        public bool IsLooseItem => Item.IS_LOOSE_ITEM;

        public bool IsMajor => Item.PRIORITY_STATUS == "87";

        public string Navigation => _SectionList.FirstOrDefault(x => x.REC_ID == Item.PARENT_RECID)?.EXTRA_DESCRIPTION;

        /// <summary>
        /// Example: with 3 items and Item at index 2, 2 + 1 equals 3, so there is no next item.
        /// </summary>
        public bool HasNext => _ItemList.IndexOf(Item) + 1 != _ItemList.Count;
        
        public bool HasPrevious => _ItemList.IndexOf(Item) != 0;

        /// <summary>
        /// Requires a granted level of at least 11, a non-loose item and no transfer.
        /// ApplyCategoryIndex does nothing otherwise.
        /// </summary>
        public bool HasQuickAction => AppSetting.IS_REPORT_AU_IA_GRANTED >= 11 && !IsLooseItem && Item.IS_TRANSFER == 0;

        /// <summary>
        /// New items need level 12, other items need level 11, and transferred items are never
        /// editable. When this is false, BindValueToItem writes nothing back.
        /// </summary>
        public bool Editable => ((IsNewItem) ? AppSetting.IS_REPORT_AU_IA_GRANTED >= 12 : AppSetting.IS_REPORT_AU_IA_GRANTED >= 11) && Item.IS_TRANSFER == 0;

        public bool GroupEditable
        {
            get
            {
                // edit group field is allow for AU and AF user only
                if (AppSetting.IS_REPORT_AU_IA_GRANTED >= 11)
                {
                    // edit group field is allow when exist any non-transfer item
                    return _ItemList.Any(x => x.IS_TRANSFER == 0);
                }
                return false;
            }
        }

        public int Count => _ItemList.Count;

        public int[] ItemDisabledPosition { get; private set; }

        public int[] LooseItemDisabledPosition { get; private set; }

        public InputCollection InputCollection { get; private set; }

        public int Overdue { get; }
        
        public List<TELNORO_SYS_CODE> LocationList { get; }

        public List<TELNORO_SEC_USER> ResourceList { get; }

        public List<TELNORO_REG_INSP_OVERALL_CONDITION> RatingList { get; }

        /// <summary>
        /// Single-item form: both lists hold just the given section and item, so HasNext and
        /// HasPrevious are both false.
        /// </summary>
        public ReportChecklistItemDetailController(REPORT_INFO report, CHECKLIST section, CHECKLIST_ITEM item, int overdue, List<TELNORO_SYS_CODE> location, List<TELNORO_SEC_USER> resource, List<TELNORO_REG_INSP_OVERALL_CONDITION> rating)
        {
            Report = report;

            _SectionList = new List<CHECKLIST> { section };

            _ItemList = new List<CHECKLIST_ITEM> { item };

            Item = item;

            Overdue = overdue;

            LocationList = location;

            ResourceList = resource;

            RatingList = rating;

            Initial();
        }

        /// <summary>
        /// ToList gives the controller its own lists, so later changes to the caller's lists do not
        /// affect navigation. A null list becomes an empty one.
        /// </summary>
        public ReportChecklistItemDetailController(REPORT_INFO report, List<CHECKLIST> sections, List<CHECKLIST_ITEM> items, CHECKLIST_ITEM item, int overdue, List<TELNORO_SYS_CODE> location, List<TELNORO_SEC_USER> resource, List<TELNORO_REG_INSP_OVERALL_CONDITION> rating)
        {
            Report = report;

            _SectionList = sections?.ToList() ?? new List<CHECKLIST>();

            _ItemList = items?.ToList() ?? new List<CHECKLIST_ITEM>();

            Item = item;

            Overdue = overdue;

            LocationList = location;

            ResourceList = resource;

            RatingList = rating;

            Initial();
        }

        /// <summary>
        /// Reads Report, Item, Overdue and the lookup lists, so both constructors call it only
        /// after setting them.
        /// </summary>
        private void Initial()
        {
            // ReportTypeName is used only in the validation messages.
            ReportTypeName = (Report.CATEGORY_ID == ReportDetailController.AUType) ? "Audit" : "Inspection";

            // Set default date
            DefaultIssuedDate = Report.INSPECT_DATE_FROM ?? AppSetting.DEVICE_DATE_NOW;
            // Example: an issued default of day D with Overdue 14 gives a due default of D plus 14
            // days.
            DefaultDueDate = DefaultIssuedDate.AddDays(Overdue);

            // Add current item
            _VisitedItemList = new List<CHECKLIST_ITEM> { Item };

            // Set disabled item by condition
            var item_disable_pos = new List<int>();
            // hide non-conformance if below conditions is not match
            if (Report.INCL_NC == 0)
            {
                // These positions are passed to the category picker in ResetItem, so categories
                // the report excludes cannot be chosen.
                item_disable_pos.Add(ItemIndex);
            }
            // hide observation if below conditions is not match
            if (Report.INCL_OBS == 0)
            {
                item_disable_pos.Add(ExtraItemIndex);
            }
            // hide deficiency if below conditions is not match
            if (Report.INCL_DEF == 0)
            {
                item_disable_pos.Add(4);
            }
            ItemDisabledPosition = item_disable_pos.ToArray();
            // Loose items additionally block positions 0, 1 and 5. Example: with only INCL_NC at
            // 0, items block [2] and loose items block [0, 1, 5, 2].
            LooseItemDisabledPosition = new[] { NewItemIndex, LooseItemIndex, 5 }.Concat(item_disable_pos).ToArray();

            // Create input group
            _Input[CategoryField] = _CategoryInput = new ItemPickerInputData(this, CategoryField, "Id", DescriptionField) { List = CategoryList };
            _Input[CodeField] = new LabelData(Size: 15, MarqueeMode: true);
            _Input[DescriptionField] = new LabelData(Size: 15, MarqueeMode: true);
            // The comment editor takes the description key as its first argument and 1000 as its
            // limit. The action editor uses 4000.
            _Input[CommentField] = new TextLineInputData(DescriptionField, 1000);
            _Input[DocumentField] = new DocumentInputData(this);
            _Input[LocationField] = new TreePickerInputData(this, UISelection.SingleWithParent, LocationField, "REC_ID", "PARENT_REC", "DESCRIPTION") { List = LocationList, AllowDeselect = true};
            _Input[RatingField] = new ItemPickerInputData(this, RatingField, "INSPCOND_CODE", "INSPCOND_DESCRIPTION") { List = RatingList, AllowDeselect = true };
            _Input[ActionField] = new TextLineInputData("Corrective Action", 4000);
            _Input[ResourceField] = new ItemPickerInputData(this, ResourceField, "USERID", "NAME") { List = ResourceList, AllowDeselect = true };
            // A group of two editors: DTInput(DateField, 0) is the issued date and
            // DTInput(DateField, 1) is the due date.
            _Input[DateField] = new InputGroupData
            {
                new DateTimeInputData(DateTimeStyle.Date, "Issued Date"),
                new DateTimeInputData(DateTimeStyle.Date, "Due Date")
            };
            _Input[Separator] = new Separator { };

            // Create input collection group
            _InputCollection.Add(CreateInputCollection(CategoryField, CommentField, DocumentField, Separator, LocationField, RatingField, ActionField, ResourceField, DateField));
            // With the layout above, index 0 (new) has no code or description, and 1 (loose) adds
            // the code. Index 2 is the short form without separator, location, action, resource or
            // dates. Index 3 is the full form.
            _InputCollection.Add(CreateInputCollection(CodeField, CategoryField, CommentField, DocumentField, Separator, LocationField, RatingField, ActionField, ResourceField, DateField));
            _InputCollection.Add(CreateInputCollection(CodeField, DescriptionField, CategoryField, CommentField, RatingField, DocumentField));
            _InputCollection.Add(CreateInputCollection(CodeField, DescriptionField, CategoryField, CommentField, DocumentField, Separator, LocationField, RatingField, ActionField, ResourceField, DateField));

            // Add input watcher
            _CategoryInput.InputPropertyChanged += CategoryInput_InputPropertyChanged;
        }

        /// <summary>
        /// Fills the editors from the starting Item once the controller is loaded.
        /// </summary>
        protected override void ControllerLoaded()
        {
            // apply view
            ResetItem();
        }

        public void Next()
        {
            ConEx.Exception(() =>
            {
                // Written back only after this bounds check. On the last item, the method returns
                // without touching the view or the model.
                var current_position = _ItemList.IndexOf(Item) + 1;

                // invalid
                if (current_position == _ItemList.Count) return;

                // Save value from view to model
                BindValueToItem();

                // Get next item from list
                Item = _ItemList[current_position];

                // Add visited item list
                if (_VisitedItemList.IndexOf(Item) == -1)
                {
                    // Visited order is first-visit order. Revisiting an item does not move it.
                    _VisitedItemList.Add(Item);
                }

                // Reset view
                ResetItem();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public void Previous()
        {
            ConEx.Exception(() =>
            {
                // Returns early on the first item. Otherwise the current edits are bound before
                // stepping back one position.
                var current_position = _ItemList.IndexOf(Item);

                // invalid
                if (current_position == 0) return;

                // Save value from view to model
                BindValueToItem();

                // Get previous item from list
                Item = _ItemList[current_position - 1];

                // Add visited item list
                if (_VisitedItemList.IndexOf(Item) == -1)
                {
                    _VisitedItemList.Add(Item);
                }

                // Reset view
                ResetItem();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Items not in _ItemList are ignored. Submit uses this to bring a failing item into view.
        /// </summary>
        public void SetItem(CHECKLIST_ITEM item)
        {
            ConEx.Exception(() =>
            {
                var target_position = _ItemList.IndexOf(item);

                // invalid
                if (target_position == -1) return;

                // Save value from view to model
                BindValueToItem();

                // Set target item
                Item = item;

                // Add visited item list
                if (_VisitedItemList.IndexOf(Item) == -1)
                {
                    _VisitedItemList.Add(Item);
                }

                // Reset view
                ResetItem();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// SetValue only changes the picker. The new category reaches the current item when Next
        /// binds the view before moving on.
        /// </summary>
        public void ApplyCategoryIndex(int cat_index)
        {
            if (!HasQuickAction) return;

            _CategoryInput.SetValue(cat_index);

            Next();
        }

        /// <summary>
        /// async void: the loading indicator is hidden after ExceptionAsync returns, whether the
        /// work succeeded or the wrapper handled an exception.
        /// </summary>
        public async void Submit()
        {
            TELNOROIndicator.ShowLoading();

            await ConEx.ExceptionAsync(async () =>
            {
                // Save value from view to model
                BindValueToItem();

                var save_item_count = 0;

                // Initial input date
                foreach (var item in _VisitedItemList.Where(x => x.IS_TRANSFER == 0))
                {
                    // Dates are filled for every non-transferred visited item before validation,
                    // so InputValidation can read INPUT_ISSUED_DATE.Value.
                    item.INPUT_ISSUED_DATE = item.INPUT_ISSUED_DATE ?? DefaultIssuedDate;
                    item.INPUT_DUE_DATE = item.INPUT_DUE_DATE ?? DefaultDueDate;
                }

                // Validation input
                foreach (var item in _VisitedItemList.Where(x => x.IS_TRANSFER == 0 && x.HasChanges()))
                {
                    try
                    {
                        // Only changed items are checked. The first failure stops the loop, so
                        // nothing is saved in that Submit call.
                        InputValidation(item);
                    }
                    catch
                    {
                        // SetItem binds the shown item and switches to the failing one, so the
                        // user sees the error in context. It is skipped when that item is already
                        // shown.
                        if (!ReferenceEquals(Item, item))
                        {
                            SetItem(item);
                        }
                        // Rethrowing hands the InputException to ConEx.ExceptionAsync, which also
                        // skips the save calls and the pop below.
                        throw;
                    }
                }

                // Execute checklist item
                var checklist_items = _VisitedItemList.Where(x => !x.IS_LOOSE_ITEM).ToList();
                // Loose and regular items go to separate ReportChecklist calls, and their returned
                // counts are added together.
                var loose_items = _VisitedItemList.Where(x => x.IS_LOOSE_ITEM).ToList();

                if (checklist_items.Count != 0)
                {
                    save_item_count += await ReportChecklist.ExecuteChecklistItemAsync(Report, checklist_items, AppSetting.TIME_ZONE.Now);
                }
                if (loose_items.Count != 0)
                {
                    save_item_count += await ReportChecklist.ExecuteChecklistNewItemAsync(Report, loose_items, AppSetting.TIME_ZONE.Now);
                }

                // When no item is saved but user has visited item, it might be transferred item.
                if (save_item_count != 0)
                {
                    // Raised only when at least one item was saved. The screen still closes when
                    // the count is zero.
                    OnSaved?.Invoke(this, EventArgs.Empty);
                }

                // Back to previous view
                UIActivity.PopOrFinishActivity();
            }, Activity, MethodBase.GetCurrentMethod());

            TELNOROIndicator.Hide();
        }

        public async void Exit()
        {
            await ConEx.ExceptionAsync(async () =>
            {
                // Save value from view to model
                BindValueToItem();

                // if current user is possessor in plan
                // or no change in checklist
                // -> perform back without confirm save
                if (AppSetting.IS_REPORT_AU_IA_GRANTED == 10 || !_VisitedItemList.Any(x => x.IS_TRANSFER == 0 && x.HasChanges()))
                {
                    // Level 10, or no change in any non-transferred visited item, closes the
                    // screen without asking.
                    UIActivity.PopOrFinishActivity();
                }
                else
                {
                    var confirm = await UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to save the changes?");
                    if (confirm)
                    {
                        // Submit is async void and not awaited. It shows its own indicator,
                        // validates, saves and closes the screen itself.
                        Submit();
                    }
                    else
                    {
                        // Declining reverts every visited item, including ones with no changes.
                        _VisitedItemList.ForEach(x => x.Revert());
                        
                        UIActivity.PopOrFinishActivity();
                    }
                }
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public void PushChecklistItemInfo()
        {
            // Loose items have no info screen. Others open ReportChecklistItemInfoController with
            // the Navigation text and the current Item.
            if (IsLooseItem) return;

            var controller = new ReportChecklistItemInfoController(Navigation, Item);

            UIActivity.PushOrStartActivity(controller);
        }

        #region [input validation]

        /// <summary>
        /// Only items whose category is 2, 3 or 4 are checked, and any other category returns at
        /// once. Checks run in order: issued year above 1900, then issued not before the report's
        /// start date after TruncateTime, then due not before issued.
        /// </summary>
        private void InputValidation(CHECKLIST_ITEM item)
        {
            // check is transform item
            // checklist item input validation only
            if (!(item.INPUT_CATEGORY_INDEX == ItemIndex || item.INPUT_CATEGORY_INDEX == ExtraItemIndex || item.INPUT_CATEGORY_INDEX == 4))
            {
                return;
            }

            // The formatted start date appears only in the error message.
            var issue_start_date = Report.INSPECT_DATE_FROM?.ToString("dd/MM/yyyy") ?? "No Value";

            // item.INPUT_ISSUED_DATE
            if (item.INPUT_ISSUED_DATE.Value.Year <= 1900)
            {
                throw new InputException($"Issued Date cannot be below than 1900");
            }
            else if (Report.INSPECT_DATE_FROM != null && item.INPUT_ISSUED_DATE < Report.INSPECT_DATE_FROM.TruncateTime())
            {
                throw new InputException($"Issued Date must be later than or equal to {ReportTypeName} [Date From] ({issue_start_date}) in {ReportTypeName}'s tab");
            }

            // item.INPUT_DUE_DATE
            if (item.INPUT_DUE_DATE < item.INPUT_ISSUED_DATE)
            {
                // Example: issued on day D and due on day D minus 1 fails, while due on day D
                // passes.
                throw new InputException($"Due Date must not be before Issued Date");
            }
        }

        #endregion

        /// <summary>
        /// New items always get layout 0 and loose items get layout 1. For other items, category 2,
        /// 3 or 4 selects the full layout 3, and any other value, including none, selects the short
        /// layout 2.
        /// </summary>
        private void CategoryInput_InputPropertyChanged(InputData sender, PropertyChangedEventArgs e)
        {
            // Update view
            var cat_index = (int?)_CategoryInput;
            InputCollection input_collection;
            if (!IsNewItem)
            {
                if (IsLooseItem)
                {
                    input_collection = _InputCollection[LooseItemIndex];
                }
                else if (cat_index == ItemIndex || cat_index == ExtraItemIndex || cat_index == 4)
                {
                    input_collection = _InputCollection[ExtraItemIndex];
                }
                else
                {
                    input_collection = _InputCollection[ItemIndex];
                }
            }
            else
            {
                input_collection = _InputCollection[NewItemIndex];
            }

            // changed only
            if (ReferenceEquals(input_collection, InputCollection)) return;

            // Update the item layout
            InputCollection = input_collection;

            // Listeners read the InputCollection property to rebuild the item layout.
            InputCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fills the editors from Item. It sets picker state and values before calling
        /// IActivity.Reset at the end.
        /// </summary>
        private void ResetItem()
        {
            // Editable
            var enable = Editable;
            // First enables or disables every editor together by Editable. The lines below then
            // override the code, description and category editors.
            _Input.ForEach(x => x.Value.Enabled = Editable);

            // viewable
            _Input[CodeField].Enabled = _Input[DescriptionField].Enabled = true;

            // Apply data to view
            _CategoryInput.Position = Item.INPUT_CATEGORY_INDEX;
            // Loose items cannot clear their category, and their category is editable only while
            // the item is new.
            _CategoryInput.AllowDeselect = !IsLooseItem;
            _CategoryInput.ItemDisabledPosition = IsLooseItem ? LooseItemDisabledPosition : ItemDisabledPosition;
            _CategoryInput.Enabled = (IsNewItem || !IsLooseItem) && Editable;

            _Input.Label(CodeField).Text = Item.CHECKLISTITEM_CODE;
            _Input.Label(DescriptionField).Text = Item.DESCRIPTION;
            _Input.TextInput(CommentField).Text = Item.INPUT_COMMENTS;
            _Input.DocInput(DocumentField).DocumentManager = Item.DOCUMENT_MANAGER;
            _Input.TreePickerInput(LocationField).SetValue(Item.INPUT_LOC_ID);
            _Input.PickerInput(RatingField).Value = Item.INPUT_INSPCOND_CODE;
            _Input.TextInput(ActionField).Text = Item.INPUT_ACTION_TAKEN;
            _Input.PickerInput(ResourceField).Value = Item.INPUT_RESOURCES;
            // Editable items show the default dates when none are stored. Read-only items show the
            // stored value, which may be null.
            _Input.DTInput(DateField, 0).Value = (Editable) ? (Item.INPUT_ISSUED_DATE ?? DefaultIssuedDate) : Item.INPUT_ISSUED_DATE;
            _Input.DTInput(DateField, 1).Value = (Editable) ? (Item.INPUT_DUE_DATE ?? DefaultDueDate) : Item.INPUT_DUE_DATE;

            IActivity.Reset();
        }

        /// <summary>
        /// Called before every item switch, on Submit and on Exit. It does nothing while the item
        /// is not editable.
        /// </summary>
        private void BindValueToItem()
        {
            // when is not editable
            if (!Editable) return;

            // Get data from view
            Item.INPUT_CATEGORY_INDEX = _CategoryInput.Position ?? -1;
            Item.INPUT_CATEGORY_DESCRIPTION = _CategoryInput.Text;
            
            Item.INPUT_COMMENTS = (string)_Input.TextInput(CommentField);
            Item.DOCUMENT_MANAGER = (DocumentManager)_Input.DocInput(DocumentField);
            Item.INPUT_LOC_ID = (string)_Input.TreePickerInput(LocationField);
            Item.INPUT_INSPCOND_CODE = (string)_Input.PickerInput(RatingField);
            Item.INPUT_INSPCOND_DESCRIPTION = _Input.PickerInput(RatingField).Text;
            Item.INPUT_ACTION_TAKEN = (string)_Input.TextInput(ActionField);
            Item.INPUT_RESOURCES = (string)_Input.PickerInput(ResourceField);

            // Issued Date / Due Date can be null if user do not touch date picker yet
            var issued_date = (DateTime?)_Input.DTInput(DateField, 0);
            var due_date = (DateTime?)_Input.DTInput(DateField, 1);

            //if is have transform data or value is not same as default will keep for transform checking
            if (!(Item.ISSUED_DATE == null && issued_date == DefaultIssuedDate))
            {
                Item.INPUT_ISSUED_DATE = issued_date;
            }
            if (!(Item.DUE_DATE == null && due_date == DefaultDueDate))
            {
                Item.INPUT_DUE_DATE = due_date;
            }
        }

        /// <summary>
        /// Raised by Submit after at least one item is saved.
        /// </summary>
        public event EventHandler OnSaved;

        /// <summary>
        /// Raised by the category handler only when the active layout instance changes.
        /// </summary>
        public event EventHandler InputCollectionChanged;

        #region [factory]

        /// <summary>
        /// Builds a layout from the shared editors in the order the keys are given. HIDE_RATING is
        /// read once here, so changing it later does not alter layouts already built.
        /// </summary>
        private InputCollection CreateInputCollection(params string[] fields)
        {
            // Hide/Show rating field
            if (AppSetting.HIDE_RATING)
            {
                fields = fields.Where(x => x != RatingField).ToArray();
            }
            return new InputCollection(fields.Select(x => _Input[x]).ToList());
        }

        #endregion
    }
}
