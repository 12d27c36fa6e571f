/*
 * A list row that draws a card holding a nested RecyclerView and a fixed set of views: date and
 * time buttons, an info button, an attachment icon and label, a tappable input box, a multi-line
 * comments editor and three icon buttons. InitLayout creates and styles the views, InitConstraint
 * gives them fixed ids and constrains them, and InitEvent routes the inner adapter's callbacks to
 * the public delegates and wires the click handlers. When the outer form resizes,
 * ShouldReloadViewHolderFromSizeChanged calls UpdateLayout, then sizes each inner child to
 * ChildWidth and its measured height, rebinding children that are not attached or that ask to be
 * reloaded.
 */
using System;
using System.Collections.Generic;
using Android.Content.Res;
using Android.Text;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

using static Android.Framework.Core.Extension.AndroidLayoutParams;
using static Android.Framework.Core.Extension.AndroidLayout;
using AndroidX.CardView.Widget;
using TELNORO.Style.Android.UIKit;
using AndroidX.ConstraintLayout.Widget;
using static TELNORO.Style.Android.Form.Style.FMEditText;
using DefaultItemAnimator = AndroidX.RecyclerView.Widget.DefaultItemAnimator;

namespace TELNORO.Style.Android.Form
{
    /// <summary>
    /// Acts as a collection of inner form view holders: Count, the indexer and the enumerator all
    /// read the nested RecyclerView through the delegates set by the owner.
    /// </summary>
    public class UIActivityLogViewHolder : FMCollection<FMData>.UIFormCollectionViewHolder
    {
        
        #region Variable

        // 寬度
        public virtual int Width { get; protected set; }

        // 垂直水平
        public virtual bool IsVertical => _FormLayout.Orientation == LinearLayoutManager.Vertical;

        // item垂直間距
        public virtual int Spacing => IsVertical ? _FormVerticalDecorator.Spacing : _FormHorizontalDecorator.Spacing;

        // 橫向為 (寬 - 間距*4)/數量
        // 垂直為 寬
        public virtual int ChildWidth => IsVertical ? Width : (Width - (Spacing * 4)) / Math.Max(Count, 1);

        // 內子存放的viewHolder數量
        public virtual UIRecyclerViewAdapterItemCountDelegate ItemCountDelegate { get; set; }

        // 內子隨著 id 變化多型類型
        public virtual UIRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate { get; set; }

        // 內子隨著 ViewType 變化ViewHolder Enum
        public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }

        // 內子自行建立ViewHolder 
        public virtual Func<RecyclerView, int, RecyclerView.ViewHolder> OnCreateViewHolderDelegate { get; set; }

        // 內子ViewHolder資料與設定改變 
        public virtual Action<UIActivityLogViewHolder, FMData.UIFormDataViewHolder, int> OnViewHolderBindingDelegate { get; set; }
        /// <summary>
        /// Called with this row's adapter position when the info button or the input box is tapped,
        /// and only while the position is valid.
        /// </summary>
        public virtual Action<int> ItemClickHandler { get; set; }
        /// <summary>
        /// Raised only from the time button. The date button has no click handler in InitEvent.
        /// </summary>
        public virtual Action<int> DateTimeClickHandler { get; set; }

        /// <summary>
        /// content textbox textColor
        /// </summary>
        public static readonly Color ContentTextColor = UITheme.Color.Content.Cell.Text;
        /// <summary>
        /// Border colour for the comments editor. The input box builds its own border from the same
        /// theme entry in InitLayout.
        /// </summary>
        public static readonly ColorStateList TextboxBorderColor = UITheme.Color.EditText.Textbox.Border.ToColorStateList();
        /// <summary>
        /// Converted to pixels once, when the type is first used, and shared by the card radius and
        /// the card background drawable.
        /// </summary>
        public static readonly int CardCornerRadius = AndroidUtilities.ToDp(3);
        public const int ContentTextSize = 14;

        /// <summary>
        /// Set by UpdateLayout and null until the first call to it.
        /// </summary>
        public UIFormRecyclerView FormView { get; protected set; }

        /// <summary>
        /// Pass-through to the label placed beside the attachment icon.
        /// </summary>
        public string NoAttachment
        {
            get => _NoAttachmentLabel.Text;
            set => _NoAttachmentLabel.Text = value;
        }
        /// <summary>
        /// Reads and writes the date button's text. There is no separate date field.
        /// </summary>
        public string Date
        {
            get => _Date.Text;
            set => _Date.Text = value;
        }

        /// <summary>
        /// Reads and writes the text of the time button, which is the only one of the two buttons
        /// that raises DateTimeClickHandler.
        /// </summary>
        public string Time
        {
            get => _Time.Text;
            set => _Time.Text = value;
        }
       
        /// <summary>
        /// Shown in the single-line input box. When it is empty, the hint "Person In Charge"
        /// appears instead.
        /// </summary>
        public string Text
        {
            get => _InputLabel.Text;
            set => _InputLabel.Text = value;
        }

        /// <summary>
        /// 表單欄背景繪製
        /// </summary>
        GradientDrawable _EditorBackground;

        #endregion

        #region Component
        // 表單
        public global::AndroidX.RecyclerView.Widget.RecyclerView _FormRV;
        /// <summary>
        /// Its orientation drives IsVertical. UpdateLayout sets it to horizontal, so from then on
        /// ChildWidth divides the width among the children.
        /// </summary>
        private LinearLayoutManager _FormLayout;
        private global::Android.Framework.Core.UIKit.UIRecyclerViewAdapter _FormAdapter;
        private LinearLayout _MainLayout;

        public UITextButton _Date;
        public UITextButton _Time;
        
        /// <summary>
        /// Both decorators start with zero spacing. UpdateLayout copies the form's spacing into
        /// them, but only the horizontal one is attached.
        /// </summary>
        private UIVerticalSpacingItemDecorator _FormVerticalDecorator;
         private UIHorizontalSpacingItemDecorator _FormHorizontalDecorator;
      

        UICardView _CardContainer;
        ConstraintLayout _MainContainer;
        ConstraintLayout _InputContainer, _ImageContainer;
        /// <summary>
        /// The nested RecyclerView, passed to each child as its parent when sizes change.
        /// </summary>
        public ViewGroup ParentView => _FormRV;

        UITextButton _InfoBtn;
        
        UITextLabel _ClipLabel, _NoAttachmentLabel;
        UITextLabel _InputLabel, _IconLabel;
        UIEditText _CommentsEditText;
        UITextButton _CameraBtn;
        UITextButton _BrowseBtn;
        UITextButton _DeleteBtn;
        UITextButton _SignatureBtn;

        #endregion
        
        /// <summary>
        /// Shares the outer list's recycled view pool with the inner list, so inner rows can reuse
        /// views recycled by the outer one. It dereferences _FormRV, which is only created in
        /// InitLayout, so it relies on InitLayout having already run during the base constructor.
        /// </summary>
        public UIActivityLogViewHolder(RecyclerView view) : base(view)
        {
            _FormRV.SetRecycledViewPool(view.GetRecycledViewPool());
        }
        
        // 取得 child
        public override FMData.UIFormDataViewHolder this[int index] => (FMData.UIFormDataViewHolder) _FormRV.FindViewHolderForAdapterPosition(index);

        // 取得 child數量
        public override int Count => ItemCountDelegate.Invoke();

        #region Init Method
        /// <summary>
        /// Builds the view tree: the root view holds the card, the card holds _MainContainer, and
        /// every other visible view is a child of _MainContainer, or of _InputContainer or
        /// _ImageContainer.
        /// </summary>
        protected override void InitLayout(global::Android.Content.Context context, ConstraintLayout view)
        {
            _FormRV = new RecyclerView(context);
            _MainLayout = new LinearLayout(context);
            _FormAdapter = new UIRecyclerViewAdapter();
            _FormLayout = new LinearLayoutManager(context);
            _FormVerticalDecorator = new UIVerticalSpacingItemDecorator(0);
            _FormHorizontalDecorator = new UIHorizontalSpacingItemDecorator(0);
            _CardContainer = new UICardView(context);
            _MainContainer = new ConstraintLayout(context); 
            _Date = new  UITextButton(context);
            _Time = new  UITextButton(context);
            _InfoBtn = UIThemeButton.RectangleSmall(context, "Info",Color.White, UITheme.Color.Theme);
           
            _ClipLabel = new UITextLabel(context); 
            _NoAttachmentLabel = new UITextLabel(context);
            _InputContainer = new ConstraintLayout(context); 
            _InputLabel = new UITextLabel(context); 
            _IconLabel = new UITextLabel(context);
            _CommentsEditText = new UIEditText(context);
            _ImageContainer = new ConstraintLayout(context);
            // The three oval icon buttons differ only in their glyph. They are grouped in
            // _ImageContainer and placed right to left in InitConstraint.
            _CameraBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF030");
            _BrowseBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF0C6");
            _SignatureBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF573");
            _DeleteBtn = UIThemeButton.LightIconHover(context, "\uF1F8", 24,Color.Red);

            #region view width height

            view.SetWidthMatchParentHeightWrapContent();
            _CardContainer.SetWidthMatchParentHeightWrapContent();
            // A transparent card colour lets the stroked ripple drawable set on the next line show
            // as the visible border.
            _CardContainer.SetCardBackgroundColor(Color.Transparent); // transparent
            _CardContainer.Radius = CardCornerRadius;
            _CardContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, Color.WhiteSmoke, Color.Transparent);
            _MainContainer.SetWidthMatchParentHeightWrapContent();
            _MainContainer.SetPadding(10.ToDp(), 10.ToDp());

            _InputContainer.SetDpPaddingX(16);
            // The fill switches between the normal and the disabled textbox background according
            // to the view's enabled state.
            _InputContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2, UITheme.Color.EditText.Textbox.Border.ToColorStateList(), new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Normal).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled).ToColorStateList(), UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());

            _Date.SetWidthMatchParentHeightWrapContent();
            _Date.FontDefaultBold();
            _Date.SetTextColor(Color.Black);

            _Time.SetWidthMatchParentHeightWrapContent();
            _Time.FontDefaultBold();
            // Only the time button gets an explicit click effect, matching the single click
            // handler wired in InitEvent.
            _Time.Clickable = true; // 點擊效果
            _Time.SetTextColor(Color.Black);

            _InfoBtn.Gravity = GravityFlags.End;

            _MainLayout.SetHeightMatchParent(-1);
            _MainLayout.SetDpMarginLeft(20);

            #endregion

            #region view style

            // This must come before SetAdapter below, because RecyclerView does not allow the
            // stable-id setting to change once the adapter has observers. With it on,
            // GetItemIdDelegate must return an id that stays the same for each item.
            _FormAdapter.HasStableIds = true;


            _FormRV.SetLayoutManager(_FormLayout);
            _FormRV.SetItemAnimator(new DefaultItemAnimator());
            _FormRV.SetAdapter(_FormAdapter);
            // Keeps up to 20 off-screen inner item views ready for reuse before they fall back to
            // the shared recycled pool.
            _FormRV.SetItemViewCacheSize(20);
            _FormRV.VerticalScrollBarEnabled = _FormRV.HorizontalScrollBarEnabled = false;
            // The inner list takes no focus and does not split touches, so taps on it are not
            // split between its children.
            _FormRV.Focusable = _FormRV.FocusableInTouchMode = _FormRV.MotionEventSplittingEnabled = false;

            // 固定大小，避免內容變化時 recyclerview 重新計算自己的 layout 高度
            _FormRV.HasFixedSize = true;

            _ClipLabel.FontAwesomeProSolid(); 
            _ClipLabel.Text = "\uF0C6";
            _ClipLabel.TextSize = 15;
            _ClipLabel.SetTextColor(UITheme.Color.Theme);
            _ClipLabel.Gravity = GravityFlags.Center;

            _NoAttachmentLabel.SetTextColor(UITheme.Color.Theme);
            _InputLabel.SetDpPaddingY(10);
            _InputLabel.FontDefault(ContentTextSize);
            // Together with the end ellipsis below, long text stays on one line and is cut with an
            // ellipsis rather than wrapping.
            _InputLabel.SetSingleLine(true);
            _InputLabel.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Normal).SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            _InputLabel.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Normal).SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            _InputLabel.Gravity = GravityFlags.CenterVertical;
            _InputLabel.Ellipsize = TextUtils.TruncateAt.End;
            _InputLabel.Hint = "Person In Charge";

            _IconLabel.FontAwesomeProLight(22);
            _IconLabel.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Icon, UIControlState.Normal).SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            _IconLabel.Gravity = GravityFlags.Center;
            _IconLabel.Text = "\uF078";

            // Replaces the editor created earlier in this method. All styling that follows, the id
            // and the AddView call apply to this themed instance.
            _CommentsEditText = UIThemeEditText.Textbox(context);
            _CommentsEditText.FontDefault(ContentTextSize);
            _CommentsEditText.SetSingleLine(false);
            _CommentsEditText.SetTextColor(ContentTextColor);
            _CommentsEditText.Hint = "Tap to add comment";
            // The out argument keeps a reference to the built background drawable in
            // _EditorBackground.
            _CommentsEditText.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2, TextboxBorderColor, new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Normal).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled).ToColorStateList(), UITheme.Color.EditText.Textbox.Ripple.ToColorStateList(), out _EditorBackground);

            _ImageContainer.Visibility = ViewStates.Visible;

            #endregion

            #region add compoennt

            _ImageContainer.AddView(_CameraBtn, _SignatureBtn, _BrowseBtn);
            _InputContainer.AddView(_InputLabel, _IconLabel);
            // _InfoBtn, _Date and _Time are added here and positioned against _MainContainer in
            // InitConstraint.
            _MainContainer.AddView(_FormRV, _ClipLabel,  _NoAttachmentLabel,_InputContainer, _CommentsEditText, _ImageContainer,  _InfoBtn, _Date, _Time);
            _CardContainer.AddView(_MainContainer);
            view.AddView(_CardContainer);

            #endregion
        }

        // 初始化內部元件關聯
        protected override void InitConstraint()
        {
            // 這裏給予 元件 r.Idno機制的固定數值 (id 正整數值) 請參考 https://docs.microsoft.com/zh-tw/dotnet/api/android.views.view.id?view=xamarin-android-sdk-12 <= 寫重複會找不到或抵銷view
            _CardContainer.Id = 101;
            // ConstraintLayout resolves each constraint through the target view's id, so these ids
            // must be set before the constraints below are built.
            _MainContainer.Id = 102;
            _Date.Id = 103;
            _FormRV.Id = 104;
            _ClipLabel.Id = 105;
            _NoAttachmentLabel.Id = 106;
            _InputContainer.Id = 107;
            _InputLabel.Id = 108;
            _IconLabel.Id = 109;
            _Time.Id = 110;
            _CommentsEditText.Id = 111;
            _ImageContainer.Id = 112;
            _CameraBtn.Id = 113;
            _BrowseBtn.Id = 114;
            _SignatureBtn.Id = 115;
            
            // The card is pinned on all four sides to the root item view, so it takes the row's
            // full width.
            _CardContainer.SetWidthMatchParentHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).RightToRight(ItemView).TopToTop(ItemView).BottomToBottom(ItemView);

            // Date sits at the top left, Time sits on the same top line between Date and the info
            // button, and the info button is pinned to the top right.
            _Date.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_MainContainer).TopToTop(_MainContainer);
            _Time.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToRight(_Date).TopToTop(_MainContainer).RightToLeft(_InfoBtn);
            _InfoBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToRight(_MainContainer).TopToTop(_MainContainer);

            // The attachment icon sits below the inner list, and its bottom is tied to the input
            // box's bottom, so it shares the input box's row.
            _ClipLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_FormRV).TopToBottom(_FormRV).BottomToBottom(_InputContainer);
            _NoAttachmentLabel.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToRight(_ClipLabel).TopToTop(_ClipLabel);

            // The input box spans from the attachment label's left edge to the inner list's right
            // edge. The 100dp left margin set later pushes it further right.
            _InputContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_NoAttachmentLabel).RightToRight(_FormRV).TopToBottom(_FormRV);
            // The label fills the box up to the trailing icon and matches the icon's vertical
            // extent. The right margin below keeps a gap between them.
            _InputLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_InputContainer).TopToTop(_InputContainer).RightToLeft(_IconLabel).BottomToBottom(_IconLabel);
            _IconLabel.SetWidthWrapContent<ConstraintLayout.LayoutParams>(0).TopToTop(_InputLabel).RightToRight(_InputContainer).BottomToBottom(_InputLabel);
            _InputLabel.SetMarginRight(UIFormEditTextViewHolder.PaddingX);

            _CommentsEditText.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_FormRV).RightToRight(_FormRV).TopToBottom(_InputContainer);
            _ImageContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(_FormRV).RightToRight(_FormRV).TopToBottom(_CommentsEditText);

            // The buttons chain from right to left: camera at the far right, browse to its left,
            // then signature, with 10dp gaps between them.
            _CameraBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToRight(_ImageContainer).TopToTop(_ImageContainer);
            _BrowseBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToLeft(_CameraBtn).TopToTop(_CameraBtn);
            _BrowseBtn.SetMarginRight(10.ToDp());
            _SignatureBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToLeft(_BrowseBtn).TopToTop(_CameraBtn);
            _SignatureBtn.SetMarginRight(10.ToDp());


            _InputContainer.SetDpMarginTop(10);
            _CommentsEditText.SetDpMarginTop(10);
            _ClipLabel.SetDpMarginTop(10);
            _InputContainer.SetDpMarginLeft(100);


            // This overrides the wrap-content height given at 284 with a fixed 45dp. It must come
            // after that call, which is what sets LayoutParameters.
            _InputContainer.LayoutParameters.Height = 45.ToDp();
            _MainContainer.SetDpMarginTop(10);
        }

        /// <summary>
        /// Each adapter delegate is a lambda that reads the matching public property when it is
        /// called, so the owner can assign or replace those properties after this method runs. The
        /// adapter's own parent argument is ignored and _FormRV is passed instead.
        /// </summary>
        protected override void InitEvent()
        {
            _FormAdapter.ItemCountDelegate = () => ItemCountDelegate();
            _FormAdapter.GetItemIdDelegate = (p) => GetItemIdDelegate(p);
            _FormAdapter.GetItemViewTypeDelegate = (p) => GetItemViewTypeDelegate(p);
            _FormAdapter.OnCreateViewHolderDelegate = (v, t) => OnCreateViewHolderDelegate(_FormRV, t);
            _FormAdapter.OnViewHolderBinding += FormAdapter_OnViewHolderBinding;

            // The info button and the input box share one handler, so both report the same row
            // position.
            _InfoBtn.Click += InputContainer_Click;
            _InputContainer.Click += InputContainer_Click;
            _Time.Click += DateTime_Click;
        }

        protected virtual void InputContainer_Click(object sender, EventArgs e)
        {
            // AdapterPosition is NoPosition while the row is being removed or its position is
            // pending, so taps at those times are dropped.
            if (AdapterPosition != RecyclerView.NoPosition)
            {
                ItemClickHandler?.Invoke(AdapterPosition);
            }
        }

        protected virtual void DateTime_Click(object sender, EventArgs e)
        {
            if (AdapterPosition != RecyclerView.NoPosition)
            {
                DateTimeClickHandler?.Invoke(AdapterPosition);
            }
        }

        #endregion

        #region Method

        // Enumerable 回傳
        public override IEnumerator<FMData.UIFormDataViewHolder> GetEnumerator()
        {
            // Returns the items for a condition or collection
            for (int i = 0, count = Count; i < count; i++)
            {
                // Lazily returns one item at a time
                yield return this[i];
            }
        }

        // 通知資料和UI改變
        public override void NotifyDataSetChanged()
        {
            // Each notification goes to the inner adapter and is followed by a layout request, so
            // the row can re-measure around the changed inner content.
            _FormAdapter.NotifyDataSetChanged();
            _FormLayout.RequestLayout();
            
        }

        public override void NotifyItemChanged(int position)
        {
            _FormAdapter.NotifyItemChanged(position);
            _FormLayout.RequestLayout();
        }

        public override void NotifyItemInserted(int position)
        {
            _FormAdapter.NotifyItemInserted(position);
            _FormLayout.RequestLayout();
        }

        public override void NotifyItemMoved(int from_position, int to_position)
        {
            _FormAdapter.NotifyItemMoved(from_position, to_position);
            _FormLayout.RequestLayout();
        }

        public override void NotifyItemRemoved(int position)
        {
            _FormAdapter.NotifyItemRemoved(position);
            _FormLayout.RequestLayout();
        }

        // 鍊 UIFormRecyclerAdapter 設定 
        private void FormAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            // Binding assumes every inner view holder is a UIFormDataViewHolder.
            // OnCreateViewHolderDelegate must create that type, or this cast throws
            // InvalidCastException.
            var f = (FMData.UIFormDataViewHolder) view;

            // Passes this row along so the delegate can read the row's state, such as ChildWidth
            // or FormView, while binding.
            OnViewHolderBindingDelegate(this, f, position);
        }

          // 更新佈局
        public virtual void UpdateLayout(UIFormRecyclerView view, int width, UIPadding margin)
        {
            FormView = view;

            // Width is the usable width after the horizontal margins. For example, width 1080 with
            // margins 20 and 20 gives 1040.
            Width = width - margin.Left - margin.Right;

            // 避免重複加入
            int itemDecorationCount = _FormRV.ItemDecorationCount;

            // Both spacings are copied from the form even though only the horizontal decorator is
            // attached below.
            _FormVerticalDecorator.Spacing = view.ItemSpacingY;
            _FormHorizontalDecorator.Spacing = view.ItemSpacingX;

            // The count is captured before the loop and index 0 is removed each time because the
            // list shifts, so every existing decorator goes. After this, exactly one decorator is
            // attached no matter how often UpdateLayout runs.
            for (int i = 0; i < itemDecorationCount; i++)
            {
                _FormRV.RemoveItemDecorationAt(0);
            }
            _FormRV.AddItemDecoration(_FormHorizontalDecorator);

            // The orientation is always set to horizontal here, so IsVertical is false afterwards
            // and Spacing reads the horizontal decorator.
            _FormLayout.Orientation = LinearLayoutManager.Horizontal;
        }

        // UIFormCollectionViewHolder 子類實現 畫面重整 刷新畫面
        protected internal override bool ShouldReloadViewHolderFromSizeChanged(UIFormRecyclerView form_view, global::Android.Views.ViewGroup parent_view, global::Android.Util.Size size, global::Android.Util.Size old_size, UIPadding margin)
        {
            // Recomputes Width and the decorator spacing from the new size before any child width
            // is derived.
            UpdateLayout(form_view, size.Width, margin);

            var c = Count;
            // Captured once for all children. For example, Width 1000, Spacing 10 and Count 3 give
            // (1000 − 40) / 3 = 320. A Count of 0 gives a divisor of 1, so the result is 960.
            var childWidth = ChildWidth;

            for (int i = 0; i < c; i++)
            {
                // This is null when no attached view holder exists for position i, and the else
                // branch then asks the adapter to rebind it.
                var cr = this[i];

                if (cr is not null)
                {
                    cr.SetPadding(UIPadding.Empty);

                        // The child is asked whether it needs reloading at the new width, with
                        // height 0, against the inner list's current size as the old size. Only
                        // children that answer yes are rebound.
                        if (cr.ShouldReloadViewHolderFromSizeChanged(form_view, ParentView, new global::Android.Util.Size(childWidth, 0), new global::Android.Util.Size(ParentView.Width, ParentView.Height), UIPadding.Empty))
                        {
                            _FormAdapter.NotifyItemChanged(i);
                        }

                    // The width is written straight into the existing layout params, so it takes
                    // effect on the next layout pass.
                    cr.ItemView.LayoutParameters.Width = childWidth;

                    // height
                    cr.ItemView.LayoutParameters.Height = cr.Measure().Height;
                    
                }
                else
                {
                    // Unattached positions are marked changed so they are bound, and then sized,
                    // when they next appear.
                    _FormAdapter.NotifyItemChanged(i);
                }
            }
            // Always returns false. The row never asks the outer list to rebind it, because all
            // resizing goes through the inner adapter and layout params.
            return false;
        }
        #endregion
    }
}
