/*
 * Drives the screen that edits one improvement action, working on a clone of the caller's item.
 * The constructor fills an InputDictionary from the clone. ControllerLoaded then applies Editable
 * to every input and publishes the InputCollection. Submit, Exit and Delete first copy the inputs
 * back into the clone through BindValueToItem. Only Submit validates and writes the input fields
 * onto the caller's item, after which it raises OnSaved and leaves the screen. Delete raises
 * OnDeleted after a confirmation, and Exit offers to save when there are unsaved edits.
 */
using Android.Framework.Core.Attribute;
using static TELNORO.Style.Android.ApplicationController;
using TELNORO.Common.Utilities.Extension;
using Plugin.DeviceInfo.Abstractions;
using TELNORO.Mobile.Inspection.Models;
using System.Collections.Generic;
using System.Reflection;
using TELNORO.Mobile.Infrastructure.Models;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using System;
using TELNORO.Style.Android;
using APP = TELNORO.Mobile.Inspection.AppSetting;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(Activities.ImprovementActionDetailActivity), Idiom.Tablet, Idiom.Phone)]
    public class ImprovementActionDetailController : RootController
    {
        /// <summary>
        /// Both events receive the caller's original item, not the clone.
        /// </summary>
        public event Action<IMPROVEMENT_ACTION_DETAIL> OnSaved;
        public event Action<IMPROVEMENT_ACTION_DETAIL> OnDeleted;
        public event EventHandler InputCollectionChanged;
        /// <summary>
        /// Action is the clone that the inputs edit, and _Action is the caller's item. They stay
        /// apart until Submit copies fields across.
        /// </summary>
        public IMPROVEMENT_ACTION_DETAIL Action
        {
            get;
        }
        public DateTime DefaultStartDate
        {
            get; private set;
        }
        public DateTime DefaultEndDate
        {
            get; private set;
        }
        public bool IsNewItem
        {
            get => Action.REC_ID == null;
        }
        public bool Editable
        {
            get;
        }        
        public bool Deletable
        {
            get;
        }
        public List<TELNORO_SYS_CODE> ActionCodeList
        {
            get;
        }
        public List<TELNORO_SEC_USER> ResponsibleList
        {
            get;
        }
        public InputCollection InputCollection
        {
            get; private set;
        }
        /// <summary>
        /// The constants are keys into _Input and also the field names used in the validation
        /// messages.
        /// </summary>
        public const string DescriptionField = "Description";
        public const string ActionCodeField = "Improvement Action Code";
        public const string ResponsibleField = "Responsible";
        public const string DateField = "Date";
        private IMPROVEMENT_ACTION_DETAIL _Action;
        private InputDictionary _Input = new InputDictionary();
        public ImprovementActionDetailController(List<TELNORO_SYS_CODE> action_code, List<TELNORO_SEC_USER> responsible, IMPROVEMENT_ACTION_DETAIL detail = null, bool editable = true, Action<IMPROVEMENT_ACTION_DETAIL> save_handler = null, Action<IMPROVEMENT_ACTION_DETAIL> delete_handler = null)
        {
            // A null detail starts a new, unsaved item. Editing a clone leaves the caller's item
            // untouched if the user cancels.
            Action = (_Action = detail ?? new IMPROVEMENT_ACTION_DETAIL()).Clone();

            DefaultStartDate = APP.DEVICE_DATE_NOW;
            // The default end date is 30 days after the device's current date.
            DefaultEndDate = DefaultStartDate.AddDays(30.0);

            Editable = editable;
            // Same rule as the corrective action: (existing and editable) OR the original already
            // has changes.
            Deletable = !IsNewItem & editable || _Action.HasChanges();
            ActionCodeList = action_code;
            ResponsibleList = responsible;
            
            if (save_handler != null)
            {
                OnSaved += save_handler;
            }

            if (delete_handler != null)
            {
                OnDeleted += delete_handler;
            }

            // Commit is called only on the clone, after its last change in the constructor. Exit
            // later relies on the clone's HasChanges and Revert.
            Action.Commit();

            // The description is kept to 120 characters, as HasChanges truncates it.
            _Input[DescriptionField] = new TextLineInputData(DescriptionField, true, 120)
            {
                Text = Action.INPUT_DESCRIPTION,
            };

            // AllowDeselect lets the user clear the code, and Submit does not require an action
            // code.
            _Input[ActionCodeField] = new TreePickerInputData(this, TreeViewPickerController.UISelection.Single, ActionCodeField, "REC_ID", "PARENT_REC", "DESCRIPTION")
            {
                List = action_code,

                AllowDeselect = true
            };
            // The value is set through the dictionary after the input has been stored.
            _Input.TreePickerInput(ActionCodeField).SetValue(Action.INPUT_ACTION_CODE);

            _Input[ResponsibleField] = new ItemPickerInputData(this, ResponsibleField, true, "USERID", "NAME")
            {
                List = responsible,

                Value = Action.INPUT_USER_ID
            };

            // The start date is at index 0 of the group and the end date at index 1.
            // BindValueToItem reads them by those indexes.
            _Input[DateField] = new InputGroupData()
            {
                new DateTimeInputData(DateTimeStyle.Date, "Start Date", true)
                {
                    // An empty date falls back to the default only for a new item.
                    Value = Action.INPUT_START_DATE ?? (IsNewItem ? DefaultStartDate : (DateTime?)null)
                },

                new DateTimeInputData(DateTimeStyle.Date, "End Date", true)
                {
                    Value = Action.INPUT_END_DATE ?? (IsNewItem ? DefaultEndDate : (DateTime?)null)
                }
            };
        }

        protected override void ControllerLoaded()
        {
            _Input.ForEach(x => x.Value.Enabled = Editable);

            // InputCollection stays null until this point, and the event tells listeners that it
            // now exists.
            InputCollection = new InputCollection(_Input);
            InputCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Submit()
        {
            // Every check below throws, which stops the method before anything is copied to
            // _Action. A failed check therefore leaves the caller's item unchanged and the screen
            // open.
            ConEx.Exception(() =>
            {
                BindValueToItem();

                if (IsNewItem)
                {
                    // These restore the defaults that BindValueToItem cleared for a new item, so
                    // an untouched date still saves.
                    if (Action.INPUT_START_DATE == null)
                    {
                        Action.INPUT_START_DATE = DefaultStartDate;
                    }

                    if (Action.INPUT_END_DATE == null)
                    {
                        Action.INPUT_END_DATE = DefaultEndDate;
                    }
                }

                if (Action.INPUT_DESCRIPTION.IsNullOrWhiteSpace())
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowField(DescriptionField);
                }

                if (Action.INPUT_USER_ID == null)
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowSelection(ResponsibleField);
                }

                if (Action.INPUT_START_DATE == null)
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowSelection("Start Date");
                }

                if (Action.INPUT_END_DATE == null)
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowSelection("End Date");
                }

                // Both dates are set at this point. An end date on the same day as the start
                // passes.
                if (Action.INPUT_END_DATE < Action.INPUT_START_DATE)
                {
                    throw new TELNORO.Common.Utilities.Exception.InputException($"End Date must not be before Start Date");
                }

                // For example, a start in 1900 is rejected and one in 1901 is accepted.
                if (Action.INPUT_START_DATE.Value.Year <= 1900)
                {
                    throw new TELNORO.Common.Utilities.Exception.InputException($"Start Date cannot be below than 1900");
                }

                // Only the input fields are written back to the caller's item. Other fields on the
                // clone are dropped.
                _Action.INPUT_DESCRIPTION = Action.INPUT_DESCRIPTION;
                _Action.INPUT_ACTION_CODE = Action.INPUT_ACTION_CODE;
                _Action.INPUT_USER_ID = Action.INPUT_USER_ID;
                _Action.INPUT_USER_NAME = Action.INPUT_USER_NAME;
                _Action.INPUT_START_DATE = Action.INPUT_START_DATE;
                _Action.INPUT_END_DATE = Action.INPUT_END_DATE;

                OnSaved?.Invoke(_Action);

                // This pops the navigation stack, or finishes the activity when there is no stack
                // or this screen is its root.
                UIActivity.PopOrFinishActivity();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        public async void Delete()
        {
            // When Deletable is false the dialog is never shown and nothing happens. A "No" answer
            // or a cancelled dialog also does nothing.
            if (Deletable && await Android.Framework.Core.UIKit.UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to continue?"))
            {
                // The handler gets the caller's item, and any edits made on this screen are
                // discarded.
                OnDeleted?.Invoke(_Action);

                UIActivity.PopOrFinishActivity();
            }
        }

        public async void Exit()
        {
            await ConEx.ExceptionAsync(async () =>
            {
                BindValueToItem();

                // A read-only screen, or one with no edits, closes without asking.
                if (!Editable || !Action.HasChanges())
                {
                    UIActivity.PopOrFinishActivity();
                    return;
                }

                if (await Android.Framework.Core.UIKit.UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to save the changes?"))
                {
                    // Submit runs its own checks, so a failed validation keeps the screen open
                    // even though the user chose to save.
                    Submit();
                }

                else
                {
                    // The clone is reverted before the screen closes. The caller's item was never
                    // written.
                    Action.Revert();

                    UIActivity.PopOrFinishActivity();
                }
            }, Activity, MethodBase.GetCurrentMethod());
        }      

        private void BindValueToItem()
        {
            // When the screen is read-only the inputs are not read, so the clone keeps the values
            // it opened with.
            if (!Editable)
            {
                return;
            }

            Action.INPUT_DESCRIPTION = _Input.TextInput(DescriptionField).Text;
            Action.INPUT_ACTION_CODE = _Input.TreePickerInput(ActionCodeField);
            Action.INPUT_USER_ID = _Input.PickerInput(ResponsibleField);
            Action.INPUT_USER_NAME = _Input.PickerInput(ResponsibleField).Text;
            Action.INPUT_START_DATE = _Input.DTInput(DateField, 0);
            Action.INPUT_END_DATE = _Input.DTInput(DateField, 1);
            
            // Dates on an existing item are kept exactly as the user left them, even if they match
            // the defaults.
            if (!IsNewItem)
            {
                return;
            }

            // On a new item, a date left at its default is cleared again, so the prefilled
            // defaults alone do not make HasChanges true. Submit fills them back in.
            if (Action.START_DATE == null && Action.INPUT_START_DATE == DefaultStartDate)
            {
                Action.INPUT_START_DATE = null;
            }

            if (Action.END_DATE == null && Action.INPUT_END_DATE == DefaultEndDate)
            {
                Action.INPUT_END_DATE = null;
            }
        }
    }
}
