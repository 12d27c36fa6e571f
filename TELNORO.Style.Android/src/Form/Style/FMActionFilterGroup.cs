/*
 * Shows a form group header with a title, a sort drop-down, an add button and a Show Details
 * switch, above a nested list whose rows come from delegates. FMActionFilterGroup is the form
 * item. On bind it connects the holder's three user callbacks to InvokeValueChanged under the
 * names AddItem, ExpandAll and DropDownChanged, and it copies the switch state into its IsExpanded
 * property. UIActionGroupViewHolder builds the views and reports clicks and selections with its
 * adapter position. It also drives the nested RecyclerView: the item count comes from Count, and
 * view types, holders and bindings come from the delegate properties. Setting Count is what
 * refreshes the nested list.
 */
namespace TELNORO.Style.Android.Form.Style
{
    using global::Android.Content;
    using global::Android.Framework.Core.Extension;
    using global::Android.Framework.Core.UIKit;
    using global::Android.Graphics;
    using global::Android.Text;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using AndroidX.ConstraintLayout.Widget;
    using AndroidX.RecyclerView.Widget;

    using TELNORO.Style.Android.UIKit;

    using AndroidUtilities = global::Android.Framework.Core.Extension.AndroidUtilities;
    using @bool = System.Boolean;

    public class FMActionFilterGroup : FMData
    {
        private static readonly @Type _ViewType = typeof(UIActionGroupViewHolder);

        /// <summary>
        /// Holds the last switch state copied from the holder on each toggle; nothing here writes
        /// it back into the switch.
        /// </summary>
        private @bool _IsExpanded;

        public virtual @bool IsExpanded
        {
            get
            {
                return this._IsExpanded;
            }
            set
            {
                // The value is stored inside the argument before InvokeViewChanged runs, so the
                // change raised under the name IsExpanded already carries the new state.
                this.InvokeViewChanged(FormAction.System, nameof(this.IsExpanded), this._IsExpanded = value);
            }
        }

        protected internal override System.Type ViewType => _ViewType;

        public override FormStyle FormStyle => FormStyle.Functional;

        protected internal override int ViewTypeId => 0x00_00_00_3C;

        #region Constructor

        public FMActionFilterGroup(string title, bool mandatory)
        {
        }
        #endregion

        protected internal override UIFormDataViewHolder OnCreateViewHolder(AndroidX.RecyclerView.Widget.RecyclerView view, int view_type)
        {
            return new UIActionGroupViewHolder(view);
        }

        /// <summary>
        /// Every handler is assigned again on each bind because the holder may be recycled from
        /// another position. The add handler passes the holder itself as the value, which lets the
        /// receiver reach its nested list and Count. The expand handler first copies the switch
        /// state into IsExpanded, which raises a view change, and then raises a value change with
        /// that same state.
        /// </summary>
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, Size size, UIPadding margin)
        {
            UIActionGroupViewHolder uiformviewholder = (UIActionGroupViewHolder)view;
            uiformviewholder.ItemClickHandler = (p => this.InvokeValueChanged(context: FormAction.Input, value: uiformviewholder, name: nameof(this.AddItem)));

            uiformviewholder.ExpandItemClickHandler = ((p, e) =>
            {
                this.IsExpanded = uiformviewholder.IsExpandAll;

                this.InvokeValueChanged(context: FormAction.Input, value: e, name: nameof(this.ExpandAll));
            });

            uiformviewholder.FilterItemClickHandler = ((p, o) =>
            {
                this.InvokeValueChanged(context: FormAction.Input, value: o, name: "DropDownChanged");
            });

            // Every nested row reports view type 61, and each bound nested row gets zero padding
            // through UIInputGroupViewHolder_OnViewHolderBindingDelegate.
            uiformviewholder.GetItemViewTypeDelegate = (p => 61);
            uiformviewholder.OnViewHolderBindingDelegate = UIInputGroupViewHolder_OnViewHolderBindingDelegate;
            uiformviewholder.Enabled = this.Enabled;

        }

        /// <summary>
        /// Only Enabled is applied in place. Changes such as IsExpanded leave the holder untouched,
        /// and the false result means the row is not rebound.
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
        {
            var hold = (UIActionGroupViewHolder)view;
            if (context == nameof(FMActionFilterGroup.Enabled))
            {

                hold.Enabled = this.Enabled;
            }


            return false;
        }

        private void UIInputGroupViewHolder_OnViewHolderBindingDelegate(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
        {
            var padding = new UIPadding(0, 0, 0, 0);
            ((UIFormDataViewHolder)view).SetPadding(padding);
        }

        /// <summary>
        /// These three methods relay a collection's view, property and value events as this item's
        /// own events.
        /// </summary>
        public void _Collection_ViewChanged(FormViewContext context)
        {
            this.InvokeViewChanged(context);
        }

        public void _Collection_OnViewPropertyChanges(FMData item, PropertyChangedEventArgs e)
        {
            this.OnViewPropertyChanged(e.PropertyName ?? "");
        }

        public void _Collection_ValueChanged(FormCollection collection, FormValueContext context)
        {
            this.InvokeValueChanged(context);
        }

        public virtual void AddItem()
        {
            this.InvokeViewChanged(FormAction.Input, nameof(FMActionFilterGroup));
        }

        /// <summary>
        /// Raises a view change under the name IsExpanded, the same context the IsExpanded setter
        /// uses.
        /// </summary>
        public virtual void ExpandAll()
        {
            this.InvokeViewChanged(FormAction.Input, nameof(IsExpanded));
        }


        /// <summary>
        /// The holder also serves as the spinner's selection listener, so Android calls
        /// OnItemSelected and OnNothingSelected with the spinner's positions.
        /// </summary>
        public class UIActionGroupViewHolder : UIFormDataViewHolder, AdapterView.IOnItemSelectedListener
        {
            private ConstraintLayout _ContentContainer;

            private UITextLabel _AddBtn;

            // A variable to be used and accessed by the spinner
            private ArrayAdapter<string> _spinnerArrayAdapter;

            private Switch _ExpandSwitch;

            private UITextLabel _ExpandLabel;

            // Holds the expand switch label and the expand switch
            private LinearLayout _ExpandInputContainer;

            private UIDoubleView<Spinner, UITextLabel> _filterViewSpinner;

            private UITextLabel _TitleLabel;

            private UIFormRecyclerView _InputRV;
            private UIRecyclerViewAdapter _InputAdapter;

            /// <summary>
            /// Read live from the switch, so it gives the state at the moment a handler asks,
            /// including inside the CheckedChange event.
            /// </summary>
            public bool IsExpandAll
            {
                get
                {
                    return _ExpandSwitch.Checked;
                }
            }
            /// <summary>
            /// Supplies the spinner entries. OnItemSelected indexes it by spinner position, so its
            /// order must match what the spinner shows.
            /// </summary>
            public List<string> SortByrArray { get; set; } = new List<string>();

            #region Virtual Indexers, Properties and Delegates

            /// <summary>
            /// Returns the nested row bound at that position, or null when the nested RecyclerView
            /// has no laid-out row there.
            /// </summary>
            public virtual RecyclerView.ViewHolder this[int index]
            {
                get
                {
                    return _InputRV.FindViewHolderForAdapterPosition(index);
                }
            }

            private int _Count;

            /// <summary>
            /// The adapter's item count delegate reads this value. Set it after the row data
            /// changes, because the setter is what notifies the adapter.
            /// </summary>
            public virtual int Count
            {
                get
                {
                    return _Count;
                }
                set
                {
                    this.SetCount(value);
                }
            }


            public virtual string TitleText
            {
                get
                {
                    return _TitleLabel.Text;
                }
            }

            /// <summary>
            /// Only the add button follows Enabled; the spinner and the switch stay usable.
            /// </summary>
            public override bool Enabled { get => _AddBtn.Enabled; set => _AddBtn.Enabled = value; }

            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);

            public static readonly int ItemSpacingY = AndroidUtilities.ToDp(10);

            #endregion

            public static readonly int ChildSpacingY = AndroidUtilities.ToDp(10);

            #region Constructor

            /// <summary>
            /// _InputRV is dereferenced here, so InitLayout must already have created it when this
            /// body runs. Sharing the parent RecyclerView's recycled view pool lets nested rows
            /// reuse holders across group rows.
            /// </summary>
            public UIActionGroupViewHolder(RecyclerView view) : base(view.Context) => _InputRV.SetRecycledViewPool(view.GetRecycledViewPool());

            #endregion

            #region InitLayout

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                _ContentContainer = new ConstraintLayout(view.Context);
                _ContentContainer.SetMatchParent();

                _ContentContainer.SetBackgroundColor(UITheme.Color.Content.Background);


                _filterViewSpinner = UIThemeEditText.TouchableSpinnerWithIcon(view.Context, "\uF0DC");

                // adding the options to the spinner 
                // Create the instance of the ArrayAdapter
                _spinnerArrayAdapter = new ArrayAdapter<string>(view.Context, Resource.Layout.support_simple_spinner_dropdown_item, SortByrArray);

                // set the spinners adapter to the previously created one.
                _filterViewSpinner.FirstView.Adapter = _spinnerArrayAdapter;

                _AddBtn = UIThemeButton.ThemeSolidIconHover(view.Context, "\uF055");
                _AddBtn.TextSize = 22f;

                _ExpandLabel = new UITextLabel(view.Context);
                _ExpandSwitch = new Switch(view.Context);

                _ExpandInputContainer = new LinearLayout(view.Context);
                _ExpandInputContainer.SetGravity(GravityFlags.CenterVertical);

                _ExpandLabel.SetWrapContent();
                _ExpandLabel.SetDpMarginRight(7);
                _ExpandLabel.FontDefault(14);

                _ExpandLabel.SetTextColor(new UIColorState(Color.Black, UIControlState.Enabled)
                    .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, (UIControlState)(-(int)UIControlState.Enabled)));


                _ExpandInputContainer.AddView(_ExpandLabel, _ExpandSwitch);

                _TitleLabel = new UITextLabel(context);



                // The nested list uses wrap-content height with HasFixedSize false, so it grows
                // with Count. It is also made non-focusable and has split touch dispatch turned
                // off.
                _InputRV = new UIFormRecyclerView(context);
                _InputAdapter = new UIRecyclerViewAdapter();
                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Color.Transparent);
                _TitleLabel.FontDefaultBold(14);
                _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());

                _InputRV.SetLayoutManager(new LinearLayoutManager(view.Context, LinearLayoutManager.Vertical, false)
                {
                    RecycleChildrenOnDetach = true
                });

                _InputRV.SetItemAnimator(new DefaultItemAnimator());
                _InputRV.AddItemDecoration(new UIVerticalSpacingItemDecorator(ChildSpacingY));
                _InputRV.SetAdapter(_InputAdapter);
                // Keeps up to 20 off-screen nested rows without rebinding them.
                _InputRV.SetItemViewCacheSize(20);
                ((View)_InputRV).FocusableInTouchMode = _InputRV.MotionEventSplittingEnabled = ((View)_InputRV).Focusable = false;
                _InputRV.HasFixedSize = false;

                _ContentContainer.AddView(_TitleLabel, _AddBtn, _InputRV, _filterViewSpinner, _ExpandInputContainer);

                view.AddView(_ContentContainer);
            }

            /// <summary>
            /// Ids come first because ConstraintLayout links views by id. From top to bottom the
            /// layout is: title, then the spinner with the add button on its right, then the Show
            /// Details container, then the nested list.
            /// </summary>
            protected override void InitConstraint()
            {
                _ContentContainer.Id = 0x00_00_00_65;
                _filterViewSpinner.Id = 0x00_00_00_66;
                _ExpandLabel.Id = 0x00_00_00_68;
                _ExpandSwitch.Id = 0x00_00_00_69;
                _ExpandInputContainer.Id = 0x00_00_00_6A;
                _TitleLabel.Id = 0x00_00_00_6B;
                _AddBtn.Id = 0x00_00_00_6C;
                _InputRV.Id = 0x00_00_00_6D;

                _TitleLabel.SetHeightWrapContent(0).LeftToLeft(_ContentContainer)
                    .TopToTop(_ContentContainer).RightToRight(_ContentContainer);
                _TitleLabel.SetMarginRight(ItemSpacingX);


                _filterViewSpinner.SetHeightWrapContent(0)
                    .LeftToLeft(_ContentContainer).TopToBottom(_TitleLabel)
                    .RightToLeft(_AddBtn);

                // These limits are in pixels, unlike the dp-converted spacing constants, so a
                // minimum width of 350 and a maximum height of 100 cover different physical sizes
                // on different screen densities.
                _filterViewSpinner.SetWidthWrapContent<ConstraintLayout.LayoutParams>(0).MatchConstraintMinWidth = 350;

                _filterViewSpinner.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).MatchConstraintMaxHeight = 100;

                _AddBtn.SetWrapContent()
                    .TopToTop(_filterViewSpinner).RightToRight(_ContentContainer);
                _AddBtn.SetMarginRight(ItemSpacingX);


                _ExpandInputContainer.SetHeightWrapContent(0).TopToBottom(_filterViewSpinner).RightToRight(_ContentContainer);

                _InputRV.SetHeightWrapContent(0).LeftToLeft(_ContentContainer).TopToBottom(_ExpandInputContainer)
                    .RightToRight(_ContentContainer);
                _InputRV.SetMarginTop(FMEditText.UIFormEditTextViewHolder.TitleSpacing);

            }

            #endregion

            #region InitEvent

            /// <summary>
            /// The adapter delegates read Count and the holder's delegate properties at call time,
            /// so values assigned later by OnBindViewHolder take effect without rewiring.
            /// </summary>
            protected override void InitEvent()
            {
                _ExpandLabel.Text = "Show Details";

                //clicking add button
                this._AddBtn.Click += this.AddBtn_Click;

                //clicking expand
                this._ExpandSwitch.CheckedChange += this._ExpandSwitch_CheckedChange;

                _InputAdapter.ItemCountDelegate = (() => { return Count; });
                _InputAdapter.GetItemViewTypeDelegate = (p => GetItemViewTypeDelegate(p));
                _InputAdapter.OnCreateViewHolderDelegate = ((v, t) => OnCreateViewHolderDelegate(v, t));
                _InputAdapter.OnViewHolderBinding += ((v, p) => OnViewHolderBindingDelegate(v, p));

                // Register the item selected handler for the dropdown list
                _filterViewSpinner.FirstView.OnItemSelectedListener = this;

                _filterViewSpinner.Click += _filterViewSpinner_Click;
            }


            /// <summary>
            /// Forwards a click on the view to the spinner.
            /// </summary>
            private void _filterViewSpinner_Click(object sender, EventArgs e)
            {
                _filterViewSpinner.FirstView.PerformClick();
            }

            private int SelectedItem { get; set; }
            /// <summary>
            /// The handler fires only when the position differs from the last one recorded.
            /// SelectedItem starts at 0, so selecting position 0 before any other entry reports
            /// nothing. Choosing position 2 reports SortByrArray[2] and records 2.
            /// </summary>
            public void OnItemSelected(AdapterView parent, View view, int position, long id)
            {
                var data = SortByrArray[position];
                if (SelectedItem != position)
                {
                    FilterItemClickHandler?.Invoke(this.AdapterPosition, data);
                    SelectedItem = position;
                }
            }

            public void OnNothingSelected(AdapterView parent)
            {
            }



            /// <summary>
            /// Reports the new switch state together with the holder's position; nothing is
            /// reported while the holder is unbound, at position -1.
            /// </summary>
            private void _ExpandSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                if (this.AdapterPosition != -1)
                {
                    ExpandItemClickHandler?.Invoke(this.AdapterPosition, IsExpandAll);
                }
            }

            /// <summary>
            /// Uses the same -1 guard; the position identifies the group row whose add button was
            /// tapped.
            /// </summary>
            private void AddBtn_Click(object sender, System.EventArgs e)
            {

                if (this.AdapterPosition != -1)
                {
                    ItemClickHandler?.Invoke(this.AdapterPosition);
                }
            }
            #endregion

            #region Virtual Methods and Delegates

            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }

            public virtual UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }

            public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }

            public virtual Action<int> ItemClickHandler { get; set; }

            public virtual Action<int, bool> ExpandItemClickHandler { get; set; }

            public virtual Action<int, string> FilterItemClickHandler { get; set; }
            /// <summary>
            /// Hides the nested list when the count is 0 and shows it otherwise, then tells the
            /// adapter to reload. For example, with Count = 3 the list is visible and
            /// ItemCountDelegate returns 3 to the adapter.
            /// </summary>
            private void SetCount(int value)
            {
                this._Count = value;

                _InputRV.Visibility = value == 0 ? ViewStates.Gone : ViewStates.Visible;
                _InputAdapter.NotifyDataSetChanged();
                _InputAdapter.NotifyItemChanged(value);
            }

            /// <summary>
            /// Reloads the nested list each time the row is attached, so it reflects the current
            /// Count and data when the row comes on screen.
            /// </summary>
            public override void OnViewAttachedToWindow()
            {
                NotifyDataSetChanged();
            }

            /// <summary>
            /// When mandatory is true, the title is rendered from HTML in compact mode with a red
            /// asterisk before the text; otherwise the plain text is set.
            /// </summary>
            public virtual void SetTitleText(string value, bool mandatory)
            {
                if (!mandatory)
                {
                    _TitleLabel.Text = value;
                }
                else
                {
                    _TitleLabel.SetText(Html.FromHtml(@"<span style=""color:red"">*</span> " + value, FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
                }
            }

            public virtual void NotifyItemChanged(int position)
            {
                _InputAdapter.NotifyItemChanged(position);
            }

            public virtual void NotifyDataSetChanged()
            {
                _InputAdapter.NotifyDataSetChanged();
            }
            #endregion
        }



    }
}
