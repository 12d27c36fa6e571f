/*
 * Builds a search field with a leading icon, an inline clear button and a filter button on one
 * row, with a separator beneath. Edits in the inner UIEditText are forwarded through the public
 * TextChanged event and also drive the clear button's visibility. The clear button empties the
 * text, which triggers both again. SetText can change the text without raising TextChanged by
 * briefly detaching the forwarding handler.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Content.Res;
using Android.Text.Method;
using Android.Graphics;
using Android.Content.PM;
using Android.Text;
using Android.Framework.Core.UIKit;
using Android.Framework.Core.Extension;
using Android.Framework.Core.Application;

namespace TELNORO.Style.Android.UIKit
{
    public class UISearchBar : LinearLayout
    {
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public virtual EditText SearchBar => _SearchBar;

        public virtual TextView FilterButton => _FilterBtn; 

        public virtual string Text => _SearchBar.Text;

        /// <summary>
        /// The getter is true for both Invisible and Gone, while the setter only ever uses Gone or
        /// Visible.
        /// </summary>
        public virtual bool HideFilterButton
        {
            get => FilterButton.Visibility != ViewStates.Visible;
            set => FilterButton.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }

        public virtual bool HideSeperator
        {
            get => _Separator.Visibility != ViewStates.Visible;
            set => _Separator.Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }

        private LinearLayout _InputContainer;

        private RelativeLayout _SearchContainer;

        private UIEditText _SearchBar;

        private UISeparator _Separator;

        private UITextLabel _SearchIcon;

        private UITextButton _ClearBtn;

        private UITextButton _FilterBtn;

        public UISearchBar(Context context) : base(context)
        {
            InitLayout(context);
            InitEvent();
        }

        /// <summary>
        /// With invoke_handler false only the forwarding handler is removed; the anonymous handler
        /// from InitEvent stays attached, so the clear button still shows or hides for the new
        /// text.
        /// </summary>
        public virtual void SetText(string value, bool invoke_handler = false)
        {
            if (!invoke_handler)
            {
                _SearchBar.TextChanged -= SearchBar_TextChanged;
                _SearchBar.Text = value;
                _SearchBar.TextChanged += SearchBar_TextChanged;
            }
            else
            {
                _SearchBar.Text = value;
            }
        }

        protected virtual void InitLayout(Context context)
        {
            _InputContainer = new LinearLayout(context);
            _SearchContainer = new RelativeLayout(context);
            _SearchBar = new UIEditText(context);
            _SearchIcon = UIThemeLabel.ThemeLightIcon(context, "\uF002");
            _ClearBtn = UIThemeButton.ThemeLightIconHover(context, "\uF00D");
            _FilterBtn = UIThemeButton.ThemeLightIconHover(context, "\uF0B0");
            _Separator = new UISeparator(context);

            // Vertical layout: the input row on top and the separator below it.
            this.SetDpWidthMatchParent(64);
            this.SetOrientationVertical();
            this.SetBackgroundColor(Color.Transparent);

            // Weight 1 lets the input row take the space left above the separator.
            _InputContainer.SetMatchParent<LinearLayout.LayoutParams>();
            _InputContainer.SetLinearWeight(1);
            _InputContainer.SetDpPaddingX(25);
            _InputContainer.SetGravity(GravityFlags.CenterVertical);
            
            // Weight 1 in the horizontal input row makes the search area fill the width between
            // the icon and the filter button.
            _SearchContainer.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>();
            _SearchContainer.SetLinearWeight(1);
            _SearchContainer.SetMarginX(16);

            _SearchBar.SetWidthMatchParentHeightWrapContent<RelativeLayout.LayoutParams>();
            _SearchBar.SetDpPaddingY(18);
            _SearchBar.FontDefault(14);
            _SearchBar.SetSingleLine(true);
            // The colour state lists switch the hint and text to the disabled colour when the
            // field is disabled.
            _SearchBar.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled).
                SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            _SearchBar.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled).
                SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled).ToColorStateList());
            _SearchBar.Background = UIThemeDrawable.TransparentRectangleRippleDrawable(UITheme.Color.EditText.Textbox.Ripple);
            _SearchBar.Hint = "Search";

            _SearchIcon.TextSize = 25;

            // Inside the RelativeLayout the clear button overlays the right end of the edit text,
            // vertically centred, and stays hidden until there is text.
            _ClearBtn.SetWrapContent<RelativeLayout.LayoutParams>();
            _ClearBtn.SetDpMarginRight(10);
            _ClearBtn.AddRelativeRule(LayoutRules.AlignParentRight);
            _ClearBtn.AddRelativeRule(LayoutRules.CenterVertical);
            _ClearBtn.Visibility = ViewStates.Gone;
            _ClearBtn.TextSize = 22;

            _SearchContainer.AddView(_SearchBar, _ClearBtn);
            _InputContainer.AddView(_SearchIcon, _SearchContainer, _FilterBtn);
            this.AddView(_InputContainer, _Separator);
        }

        protected virtual void InitEvent()
        {
            _SearchBar.TextChanged += SearchBar_TextChanged;
            _SearchBar.TextChanged += delegate
            {
                // Null and empty text are treated alike and hide the clear button; any other text
                // shows it.
                _ClearBtn.Visibility = (_SearchBar.Text ?? "") == "" ? ViewStates.Gone : ViewStates.Visible;
            };
            _ClearBtn.Click += delegate
            {
                // Setting null clears the field and raises TextChanged, so subscribers see the
                // cleared state.
                SearchBar.Text = null;
            };
        }

        /// <summary>
        /// Re-raises with the original sender, which is the inner edit text rather than this search
        /// bar.
        /// </summary>
        protected virtual void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.TextChanged?.Invoke(sender, e);
        }
    }
}
