/*
 * Lets the user create, edit or delete one corrective action detail: a description, a picked
 * resource and a start and end date. The constructor keeps the passed detail in _Action, works on
 * what Clone returns as Action, and builds the input data. ControllerLoaded then wraps those
 * inputs in an InputCollection for the view. Submit, Exit and BindValueToItem copy input values
 * onto Action and write them back to _Action only after validation passes. Subscribers learn the
 * outcome through OnSaved and OnDeleted, which both receive _Action rather than the working copy.
 */
using Android.Framework.Core.Attribute;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views.Animations;
using Android.Views.InputMethods;
using static TELNORO.Style.Android.ApplicationController;
using TELNORO.Common.Utilities.Extension;
using Java.Lang;
using Java.Util;
using Plugin.DeviceInfo.Abstractions;
using Environment = System.Environment;
using Exception = System.Exception;
using Object = System.Object;
using StringBuilder = System.Text.StringBuilder;
using TELNORO.Mobile.Inspection.Models;
using System.Collections.Generic;
using System.Reflection;
using TELNORO.Mobile.Infrastructure.Models;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using System;
using APP = TELNORO.Mobile.Inspection.AppSetting;

namespace InspectionAndroid.Controllers
{
    [Navigation(typeof(Activities.CorrectiveActionDetailActivity), Idiom.Tablet, Idiom.Phone)]
    public class CorrectiveActionDetailController : RootController
    {
        /// <summary>
        /// Raised by Submit after the validated fields are copied to _Action, just before the
        /// screen is closed.
        /// </summary>
        public event Action<CORRECTIVE_ACTION_DETAIL> OnSaved;
        public event Action<CORRECTIVE_ACTION_DETAIL> OnDeleted;
        /// <summary>
        /// Raised at the end of ControllerLoaded, once InputCollection has been replaced.
        /// </summary>
        public event EventHandler InputCollectionChanged;
        public CORRECTIVE_ACTION_DETAIL Action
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
        /// <summary>
        /// An item with no REC_ID counts as new; this decides date defaults and whether it can be
        /// deleted.
        /// </summary>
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
        public List<TELNORO_SEC_USER> ResourceList
        {
            get;
        }
        public InputCollection InputCollection
        {
            get; private set;
        }
        /// <summary>
        /// These names key the entries in _Input and are passed to the field and selection errors
        /// in Submit.
        /// </summary>
        public const string DescriptionField = "Description";
        public const string ResourceField = "Resource";
        public const string DateField = "Date";
        private CORRECTIVE_ACTION_DETAIL _Action;
        private InputDictionary _Input = new InputDictionary();
        public CorrectiveActionDetailController(List<TELNORO_SEC_USER> resource, CORRECTIVE_ACTION_DETAIL detail = null, bool editable = true, Action<CORRECTIVE_ACTION_DETAIL> save_handler = null, Action<CORRECTIVE_ACTION_DETAIL> delete_handler = null)
        {
            // A null detail starts a blank item; every edit goes to Action until Submit copies it
            // to _Action.
            Action = (_Action = detail ?? new CORRECTIVE_ACTION_DETAIL()).Clone();

            DefaultStartDate = APP.DEVICE_DATE_NOW;
            // New items default to a 30-day window: if the device date is day D, the end defaults
            // to D+30.
            DefaultEndDate = DefaultStartDate.AddDays(30.0);

            Editable = editable;
            // Since & binds tighter than ||, this reads (!IsNewItem && editable) || HasChanges: a
            // saved, editable item is deletable, and so is any item whose _Action reports changes,
            // even when editable is false.
            Deletable = !IsNewItem & editable || _Action.HasChanges();
            ResourceList = resource;
            
            if (save_handler != null)
            {
                OnSaved += save_handler;
            }

            if (delete_handler != null)
            {
                OnDeleted += delete_handler;
            }

            // Commit runs once here, before any value is bound from the inputs; Exit later asks
            // Action.HasChanges and may call Revert.
            Action.Commit();

            _Input[DescriptionField] = new TextLineInputData(DescriptionField, true, 4000)
            {
                Text = Action.INPUT_ACTION_TAKEN,
            };

            _Input[ResourceField] = new ItemPickerInputData(this, ResourceField, true, "USERID", "NAME")
            {
                List = resource,

                Value = Action.INPUT_RESOURCES
            };

            _Input[DateField] = new InputGroupData()
            {
                new DateTimeInputData(DateTimeStyle.Date, "Start Date", true)
                {
                    // A null start date is shown as the default only for a new item; an existing
                    // item with no date keeps an empty picker.
                    Value = Action.INPUT_START_DATE ??  Action.INPUT_START_DATE ?? (IsNewItem ? DefaultStartDate : (DateTime?)null)
                },

                new DateTimeInputData(DateTimeStyle.Date, "End Date", true)
                {
                    Value = Action.INPUT_END_DATE ?? Action.INPUT_END_DATE ?? (IsNewItem ? DefaultEndDate : (DateTime?)null)
                }
            };
        }

        protected override void ControllerLoaded()
        {
            // Every input follows Editable, so a read-only controller shows the values but cannot
            // change them.
            _Input.ForEach(x => x.Value.Enabled = Editable);

            InputCollection = new InputCollection(_Input);
            InputCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Submit()
        {
            ConEx.Exception(() =>
            {
                // Binding runs before the checks, so validation sees the current input values.
                BindValueToItem();

                if (IsNewItem)
                {
                    // BindValueToItem may have set untouched default dates back to null for a new
                    // item, so the defaults are restored here before validation.
                    if (Action.INPUT_START_DATE == null)
                    {
                        Action.INPUT_START_DATE = DefaultStartDate;
                    }

                    if (Action.INPUT_END_DATE == null)
                    {
                        Action.INPUT_END_DATE = DefaultEndDate;
                    }
                }

                if (Action.INPUT_ACTION_TAKEN.IsNullOrWhiteSpace())
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowField(DescriptionField);
                }

                if (Action.INPUT_RESOURCES == null)
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowSelection(ResourceField);
                }

                if (Action.INPUT_START_DATE == null)
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowSelection("Start Date");
                }

                if (Action.INPUT_END_DATE == null)
                {
                    TELNORO.Mobile.Inspection.Utilities.Utilities.ThrowSelection("End Date");
                }

                // Checked only after both dates are known to be set; end equal to start passes.
                if (Action.INPUT_END_DATE < Action.INPUT_START_DATE)
                {
                    throw new TELNORO.Common.Utilities.Exception.InputException($"End Date must not be before Start Date");
                }

                if (Action.INPUT_START_DATE.Value.Year <= 1900)
                {
                    throw new TELNORO.Common.Utilities.Exception.InputException($"Start Date cannot be below than 1900");
                }

                // Only these five fields go back to the caller's object, and only once every check
                // has passed.
                _Action.INPUT_ACTION_TAKEN = Action.INPUT_ACTION_TAKEN;
                _Action.INPUT_RESOURCES = Action.INPUT_RESOURCES;
                _Action.INPUT_RESOURCES_NAME = Action.INPUT_RESOURCES_NAME;
                _Action.INPUT_START_DATE = Action.INPUT_START_DATE;
                _Action.INPUT_END_DATE = Action.INPUT_END_DATE;

                OnSaved?.Invoke(_Action);

                UIActivity.PopOrFinishActivity();
            }, Activity, MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// The confirmation appears only when Deletable is true; handlers get _Action, the object
        /// given to the constructor.
        /// </summary>
        public async void Delete()
        {
            if (Deletable && await Android.Framework.Core.UIKit.UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to continue?"))
            {
                OnDeleted?.Invoke(_Action);

                UIActivity.PopOrFinishActivity();
            }
        }

        public async void Exit()
        {
            await ConEx.ExceptionAsync(async () =>
            {
                BindValueToItem();

                // With nothing editable or nothing changed, the screen closes without asking.
                if (!Editable || !Action.HasChanges())
                {
                    UIActivity.PopOrFinishActivity();
                    return;
                }

                if (await Android.Framework.Core.UIKit.UIAlertDialog.AlertConfirmationAsync(MainActivity, null, "Do you want to save the changes?"))
                {
                    // Submit shows its own errors through ConEx and closes the screen only when it
                    // succeeds.
                    Submit();
                }

                else
                {
                    // Declining discards the edits on Action before closing; _Action was never
                    // touched.
                    Action.Revert();

                    UIActivity.PopOrFinishActivity();
                }
            }, Activity, MethodBase.GetCurrentMethod());
        }      

        private void BindValueToItem()
        {
            // Read-only mode skips binding, so Action keeps the values it had after Commit.
            if (!Editable)
            {
                return;
            }

            Action.INPUT_ACTION_TAKEN = _Input.TextInput(DescriptionField).Text;
            Action.INPUT_RESOURCES = _Input.PickerInput(ResourceField);
            Action.INPUT_RESOURCES_NAME = _Input.PickerInput(ResourceField).Text;
            // Index 0 and 1 follow the order in which the constructor added the start and end
            // pickers to the group.
            Action.INPUT_START_DATE = _Input.DTInput(DateField, 0);
            Action.INPUT_END_DATE = _Input.DTInput(DateField, 1);
            
            if (!IsNewItem)
            {
                return;
            }

            // For a new item with no stored START_DATE, a start still equal to the default is set
            // back to null, so an untouched default does not count as a value the user entered.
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
