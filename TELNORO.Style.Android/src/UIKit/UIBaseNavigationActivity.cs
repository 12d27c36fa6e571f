/*
 * Builds a screen with a navigation bar above a content area and gives subclasses hooks to shape
 * both. ViewLoaded first adds the view from OnCreateNavigationView and then the one from
 * OnCreateContentView to the root view. It then creates the back button and places it when this
 * screen is not first in its navigation stack or was presented, and calls InitNavigation before
 * the base ViewLoaded. The bar is a horizontal row of left, center and right containers, and the
 * Add, Insert and Remove helpers reapply item spacing after each change. Generic variants add a
 * typed controller and a content area built from a template type.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;

namespace TELNORO.Style.Android.UIKit
{
    public class UIBaseNavigationActivity : UIBaseActivity
    {
        /// <summary>
        /// These fields are filled by the OnCreate methods during ViewLoaded and are null before it
        /// runs, so the properties and bar helpers below depend on ViewLoaded having built the
        /// layout.
        /// </summary>
        public ViewGroup _NavigationView;
        public LinearLayout _NavigationBarView;
        public LinearLayout _LeftBarView;
        public LinearLayout _CenterBarView;
        public LinearLayout _RightBarView;
        public LinearLayout _ContentView;
        public UITextLabel _TitleLabel;
        public UITextLabel _SubtitleLabel;
        public UITextButton _BackBtn;
        public virtual View NavigationView => _NavigationView;
        public override ViewGroup ContentView => _ContentView;
        public virtual UITextButton BackButton => _BackBtn;
        public virtual string TitleText { get => _TitleLabel.Text; set => _TitleLabel.Text = value; }
        /// <summary>
        /// Stores the text, then hides the label when that text is null, empty or whitespace, so a
        /// blank subtitle takes no space; setting "  " keeps that text but makes the label Gone.
        /// </summary>
        public virtual string SubtitleText { get => _SubtitleLabel.Text; set => _SubtitleLabel.Visibility = string.IsNullOrWhiteSpace(_SubtitleLabel.Text = value) ? ViewStates.Gone : ViewStates.Visible; }
        /// <summary>
        /// Sealed to false because this class adds its own content area inside ViewLoaded through
        /// OnCreateContentView.
        /// </summary>
        public sealed override bool ImplementContentView => false;
        /// <summary>
        /// When a subclass returns true, the back button is still created and wired to
        /// BackButton_Click but is not placed; the subclass can place it itself through BackButton.
        /// </summary>
        public virtual bool ManualAttachBackButton { get; } = false;

        public override void ViewLoaded()
        {
            // 建立主要版型
            if (View as ViewGroup is ViewGroup main_view)
            {
                // The navigation view is added first so it sits above the content area; this call
                // also creates the left, center and right bar containers that the back button and
                // the bar helpers below need.
                main_view.AddView(OnCreateNavigationView(), OnCreateContentView());
            }

            _BackBtn = BarButton(Activity, "\uF060");
            _BackBtn.Click += BackButton_Click;

            // 如果自動加入的話，如果不是第一個Activity或是有呈現者，就幫忙加上返回
            if (!ManualAttachBackButton)
            {
                // With no navigation activity the index counts as 0, so the button is added only
                // when this screen is not the root of its stack or another activity presented it.
                if ((NavigationActivity?.GetActivityIndex(this) ?? 0) != 0 || IUIActivity?.PresentingActivity != null)
                {
                    AddLeftBarItem(_BackBtn);
                }
            }

            // InitNavigation runs after the bars exist and the back button is placed, so overrides
            // can add bar items or change titles here.
            InitNavigation();
            base.ViewLoaded();
        }

        protected virtual View OnCreateNavigationView()
        {
            _NavigationView = new LinearLayout(Activity);
            _NavigationView.SetDpWidthMatchParent(72); // 設定寬度
            _NavigationView.SetDpPaddingX(25); // 設定padding
            _NavigationView.SetBackgroundColor(UITheme.Color.NavigationBar.Background); // 設定背景顏色

            _NavigationView.AddView(OnCreateNavigationBarView());
            return _NavigationView;
        }

        protected virtual View OnCreateNavigationBarView()
        {
            _NavigationBarView = new LinearLayout(Activity);
            _NavigationBarView.SetMatchParent();

            // The bar is a LinearLayout with the default horizontal orientation, so the three
            // containers sit side by side in this order.
            _NavigationBarView.AddView(OnCreateLeftBarView(), OnCreateCenterBarView(), OnCreateRightBarView());
            return _NavigationBarView;
        }

        protected virtual View OnCreateLeftBarView()
        {
            _LeftBarView = new LinearLayout(Activity);
            _LeftBarView.SetDpHeightMatchParent(100);
            _LeftBarView.SetGravity(GravityFlags.CenterVertical);

            return _LeftBarView;
        }

        protected virtual View OnCreateCenterBarView()
        {
            _CenterBarView = new LinearLayout(Activity);
            _CenterBarView.SetMatchParent<LinearLayout.LayoutParams>();
            _CenterBarView.SetOrientationVertical();
            // Weight 1 lets the center column take the width that the left and right bars leave,
            // so a long title ellipsizes instead of pushing the side buttons off.
            _CenterBarView.SetLinearWeight(1);
            _CenterBarView.SetGravity(GravityFlags.Center);

            // 標題
            _TitleLabel = new UITextLabel(Activity);
            _TitleLabel.SetWrapContent();
            _TitleLabel.FontDefault(18);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(UITheme.Color.NavigationBar.Title);
            _TitleLabel.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;

            // Starts with the activity's Title; TitleText can replace it later.
            _TitleLabel.Text = Title;

            _SubtitleLabel = new UITextLabel(Activity);
            _SubtitleLabel.SetWrapContent();
            _SubtitleLabel.SetDpMarginTop(6);
            _SubtitleLabel.FontDefault(14);
            _SubtitleLabel.SetSingleLine(true);
            _SubtitleLabel.SetTextColor(UITheme.Color.NavigationBar.Subtitle);
            _SubtitleLabel.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
            // Stays hidden until SubtitleText is given non-blank text.
            _SubtitleLabel.Visibility = ViewStates.Gone;

            _CenterBarView.AddView(_TitleLabel, _SubtitleLabel);

            return _CenterBarView;
        }

        protected virtual View OnCreateRightBarView()
        {
            _RightBarView = new LinearLayout(Activity);
            _RightBarView.SetDpHeightMatchParent(100);
            _RightBarView.SetGravity(GravityFlags.CenterVertical | GravityFlags.Right);

            return _RightBarView;
        }

        protected override View OnCreateContentView()
        {
            _ContentView = new LinearLayout(Activity);
            _ContentView.SetMatchParent();
            _ContentView.SetOrientationVertical();
            _ContentView.SetBackgroundColor(UITheme.Color.Content.Background);

            return _ContentView;
        }

        protected virtual void InitNavigation()
        {

        }

        /// <summary>
        /// Override to change what the back button does.
        /// </summary>
        protected virtual void BackButton_Click(object sender, EventArgs e)
        {
            PopOrFinishActivity();
        }

        #region Left Bar Item
        /// <summary>
        /// Creates a themed bar button from an icon string, appends it and returns it so the caller
        /// can attach a Click handler.
        /// </summary>
        public virtual UITextButton AddLeftBarItem(string icon)
        {
            // 創建新的按鈕
            var button = BarButton(Activity, icon);
            AddLeftBarItem(button);
            return button;
        }

        public virtual void AddLeftBarItem(params View[] views)
        {
            _LeftBarView.AddView(views);

            // Respacing after every change keeps the first item at margin 0 and gives each later
            // item a 30 dp left margin.
            SetBarSpacing(_LeftBarView, 30, AndroidLayoutParams.SetMarginLeft, AndroidLayoutParams.SetDpMarginLeft);
        }

        public virtual UITextButton InsertLeftBarItem(string icon, int index)
        {
            // 創建新的按鈕
            var button = BarButton(Activity, icon);
            InsertLeftBarItem(button, index);
            return button;
        }

        public virtual void InsertLeftBarItem(View view, int index)
        {
            // index follows ViewGroup.AddView rules: -1 appends, and a value larger than the child
            // count throws.
            _LeftBarView.AddView(view, index);

            SetBarSpacing(_LeftBarView, 30, AndroidLayoutParams.SetMarginLeft, AndroidLayoutParams.SetDpMarginLeft);
        }

        public virtual void RemoveLeftBarItem(View view)
        {
            _LeftBarView.RemoveView(view);

            SetBarSpacing(_LeftBarView, 30, AndroidLayoutParams.SetMarginLeft, AndroidLayoutParams.SetDpMarginLeft);
        }

        public virtual void ClearLeftBarItem()
        {
            // No respacing is needed because the container is empty afterwards.
            _LeftBarView.RemoveAllViews();
        }
        #endregion

        #region Right Bar Item
        public virtual UITextButton AddRightBarItem(string icon)
        {
            // 創建新的按鈕
            var button = BarButton(Activity, icon);
            AddRightBarItem(button);
            return button;
        }

        public virtual void AddRightBarItem(params View[] views)
        {
            _RightBarView.AddView(views);

            // Right items also use left margins, so gaps fall between items and the last item
            // stays against the right-aligned edge.
            SetBarSpacing(_RightBarView, 30, AndroidLayoutParams.SetMarginLeft, AndroidLayoutParams.SetDpMarginLeft);
        }

        public virtual UITextButton InsertRightBarItem(string icon, int index)
        {
            // 創建新的按鈕
            var button = BarButton(Activity, icon);
            InsertRightBarItem(button, index);
            return button;
        }

        public virtual void InsertRightBarItem(View view, int index)
        {
            _RightBarView.AddView(view, index);

            SetBarSpacing(_RightBarView, 30, AndroidLayoutParams.SetMarginLeft, AndroidLayoutParams.SetDpMarginLeft);
        }

        public virtual void RemoveRightBarItem(View view)
        {
            _RightBarView.RemoveView(view);

            SetBarSpacing(_RightBarView, 30, AndroidLayoutParams.SetMarginLeft, AndroidLayoutParams.SetDpMarginLeft);
        }

        public virtual void ClearRightBarItem()
        {
            _RightBarView.RemoveAllViews();
        }
        #endregion

        /// <summary>
        /// 在左邊插入一個Logo
        /// </summary>
        /// <param name="resource_id">Resource.Drawable</param>
        #region Logo
        public void InsertLeftBarLogo(int resource_id)
        {
            // A fixed 40 by 40 dp image; inserted at index 0 it becomes the first left item, so
            // respacing gives it margin 0 and gives the former first item a 30 dp gap.
            ImageView logo_view = new ImageView(Activity);
            logo_view.SetDpLayoutParams(40, 40);
            logo_view.SetImageResource(resource_id);

            InsertLeftBarItem(logo_view, 0);
        }
        #endregion

        protected virtual void AddCenterBarItem(params View[] views)
        {
            _CenterBarView.AddView(views);

            // Center items stack vertically, so spacing uses top margins: the first child gets 0
            // and each later child gets 6 dp.
            SetBarSpacing(_CenterBarView, 6, AndroidLayoutParams.SetMarginTop, AndroidLayoutParams.SetDpMarginTop);
        }

        protected virtual void ClearCenterBarItem()
        {
            // This also removes the title and subtitle labels; TitleText and SubtitleText then
            // still update those detached labels.
            _CenterBarView.RemoveAllViews();
        }

        /// <summary>
        /// margin_handler is used only to set 0, while dp_margin_handler takes the spacing in dp.
        /// </summary>
        private void SetBarSpacing(ViewGroup view, int spacing, Action<View, int> margin_handler, Action<View, int> dp_margin_handler)
        {
            // 把順序倒過來
            var views = view.Subviews().Reverse().ToArray();

            // 進行設置
            for (int i = 0; i < views.Length; i++)
            {
                var item = views[i];

                // 最後一個設定為0，其他設為spacing
                if (i == (view.ChildCount - 1)) margin_handler(item, 0);
                else dp_margin_handler(item, spacing);
            }
        }

        /// <summary>
        /// Every bar button, the back button included, comes from the theme's navigation bar icon
        /// style.
        /// </summary>
        public static UITextButton BarButton(Context context, string icon) => UIThemeButton.NavigationBarIcon(context, icon);
    }

    public class UIBaseNavigationActivity<TAppController> : UIBaseNavigationActivity where TAppController : global::Android.Framework.Core.Application.AppController
    {
        /// <summary>
        /// The as cast yields null when the app controller is not a TAppController.
        /// </summary>
        public TAppController Controller => AppController as TAppController;
    }

    public class UIBaseNavigationActivity<TTemplate, TTarget> : UIBaseNavigationActivity where TTemplate : ContentTemplate.UIContentTemplate<TTarget> where TTarget : ContentTemplate.IUIContentTemplateTarget
    {
        private TTemplate _ContentTemplate;
        public TTemplate ContentTemplate => _ContentTemplate;
        /// <summary>
        /// ContentView points at the template's view, so anything added through ContentView goes
        /// into the template, while _ContentView stays unset in this variant.
        /// </summary>
        public sealed override ViewGroup ContentView => _ContentTemplate.View;

        protected override View OnCreateContentView()
        {
            // TTemplate needs a public constructor taking the activity and this screen; otherwise
            // Activator.CreateInstance throws.
            _ContentTemplate = Activator.CreateInstance(typeof(TTemplate), new object[] { Activity, this }) as TTemplate;
            _ContentTemplate.View.SetMatchParent();

            return _ContentTemplate.View;
        }
    }

    public class UIBaseNavigationActivity<TAppController, TTemplate, TTarget> : UIBaseNavigationActivity<TTemplate, TTarget> where TAppController : global::Android.Framework.Core.Application.AppController where TTemplate : ContentTemplate.UIContentTemplate<TTarget> where TTarget : ContentTemplate.IUIContentTemplateTarget
    {
        public TAppController Controller => AppController as TAppController;
    }
}
