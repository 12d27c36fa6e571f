/*
 * Builds RecyclerView row holders for a table: an upper-cased section header, plus input rows that
 * show a title with a subtitle, a text box, a plain button or a switch. UIBaseRecyclerViewHolder
 * wraps each row in its own ConstraintLayout and calls InitLayout, InitConstraint and InitEvent in
 * that order, so subclasses create views first, then give them ids and constraints, then attach
 * listeners. The input rows share a base that adds top and bottom separators after its subclass
 * content and reads the row style from the adapter's view type. Row events report the adapter
 * position to handler delegates that the adapter sets.
 */
using Android.Content;
using Android.Content.Res;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using static AndroidX.ConstraintLayout.Widget.ConstraintLayout;

namespace TELNORO.Style.Android.UIKit
{
	/// <summary>
	/// Section header row. It holds one single-line, end-truncated label and has no events. Its
	/// padding and colour constants are also used by the nested input rows.
	/// </summary>
	public class UITableHeaderViewHolder : UIBaseRecyclerViewHolder
	{
        /// <summary>
        /// These dp values are converted once, when the type is first used, and are shared by every
        /// holder. The 40dp top padding separates each section from the row above it.
        /// </summary>
        public static readonly int SectionPaddingTop = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(40);

        public static readonly int PaddingX = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(25);
        public static readonly int PaddingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(15);

		public static readonly int ItemSpacingX = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(5);
		public static readonly int ItemSpacingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(5);

		public const int ContentTextSize = 14;

		public static readonly Color ContentBackgroundColor = UITheme.Color.Table.Cell.Background;
		public static readonly Color ContentTextColor = UITheme.Color.Table.Cell.Text;

		UITextLabel _TitleLabel;

        /// <summary>
        /// A null value stays null through ?.ToUpper(). The getter returns the stored upper-cased
        /// text, not the string that was assigned.
        /// </summary>
        public virtual string Text { set => _TitleLabel.Text = value?.ToUpper(); get => _TitleLabel.Text; }

		public override bool Enabled
		{
			// Keeps the row container and the label in the same enabled state, so the label can
			// draw its disabled colours. The getter reads only the container.
			set => base.Enabled = _TitleLabel.Enabled = value;
			get => base.Enabled;
		}

        public UITableHeaderViewHolder(Context context) : base(context)
        {
        }

		#region UIInitializationHandler

		protected override void InitLayout(Context context, ConstraintLayout view)
		{
			_TitleLabel = new UITextLabel(context);

			// The header pads 25dp on the sides, 40dp above and only 5dp below, which places the
			// title close to the first row of its section.
			view.SetWidthMatchParentHeightWrapContent();
			view.SetPadding(PaddingX, SectionPaddingTop, PaddingX, ItemSpacingY);

			_TitleLabel.FontDefault(ContentTextSize);
			_TitleLabel.SetSingleLine(true);
			_TitleLabel.SetTextColor(UITheme.Color.Table.SectionTitle);
			_TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

			view.AddView(_TitleLabel);
		}

		protected override void InitConstraint()
		{
			// ConstraintLayout links views by id, so the id must be set before the constraints
			// that use it. Each row has its own layout, so 101 only has to be unique inside this
			// holder; 100 is the item view itself.
			_TitleLabel.Id = 101;

			_TitleLabel
				.SetHeightWrapContent<LayoutParams>(0)
				.LeftToLeft(ItemView)
				.TopToTop(ItemView)
				.RightToRight(ItemView);
		}

		protected override void InitEvent()
		{
		}

		#endregion

		#region Nested Implementation Class

		/// <summary>
		/// An abstract class for both <see cref="UISubtitleButtonViewHolder"/>, <see cref="UITextboxViewHolder"/>,
		/// <see cref="UIButtonViewHolder"/>, and <see cref="UIToggleViewHolder"/>.
		/// </summary>
		public abstract class UITableInputViewHolder : UIBaseRecyclerViewHolder
		{
			/// <summary>
			/// The style comes from the adapter's view type, so the adapter must use
			/// UITableViewStyle values as its item view types.
			/// </summary>
			public UITableViewStyle TableViewStyle => (UITableViewStyle)ItemViewType;

			/// <summary>
			/// These accessors cast this holder to one concrete row type. A cast to the wrong type
			/// throws InvalidCastException, so the caller should first pick the accessor that
			/// matches TableViewStyle.
			/// </summary>
			public virtual UISubtitleButtonViewHolder SubtitleViewHolder => (UISubtitleButtonViewHolder)(object)this;
			public virtual UITextboxViewHolder TextboxViewHolder => (UITextboxViewHolder)(object)this;
			public virtual UIButtonViewHolder ButtonViewHolder => (UIButtonViewHolder)(object)this;
			public virtual UIToggleViewHolder ToggleViewHolder => (UIToggleViewHolder)(object)this;

            /// <summary>
            /// Write-only. True shows the bottom separator and false removes it from layout (Gone).
            /// The top separator stays visible on every row.
            /// </summary>
            public virtual bool IsLastItem { set => _BottomSeparator.Visibility = value ? ViewStates.Visible : ViewStates.Gone; }

			UISeparator _TopSeparator;
			UISeparator _BottomSeparator;

			/// <summary>
			/// Uses the base View constructor, which only assigns id 100, and then runs the three
			/// init hooks itself. This lets the separators be added after the subclass content, so
			/// they are drawn above it.
			/// </summary>
			public UITableInputViewHolder(Context context) : base(new ConstraintLayout(context))
			{
				var view = (ConstraintLayout)(object)ItemView;

				_TopSeparator = new UISeparator(context);
				_BottomSeparator = new UISeparator(context);

				view.SetWidthMatchParentHeightWrapContent();
				// Each subclass InitLayout can replace this background. The subtitle and button
				// rows swap it for a ripple drawable.
				view.SetBackgroundColor(UITableHeaderViewHolder.ContentBackgroundColor);

				#region UIInitializationHandler

				#region Layout Implementation

				InitLayout(context, view);

				#endregion

				#region Constraint Implementation

				InitConstraint();

				#endregion

				#region EventHandler Implementation

				InitEvent();

				#endregion

				#endregion

				// The separators are added last so they are drawn on top of the row content. Ids 1
				// and 2 stay clear of the 100–103 range that the subclasses use.
				view.AddView(_TopSeparator, _BottomSeparator);

				#region Separator implementation

				_TopSeparator.Id = 1;
				_BottomSeparator.Id = 2;

				// Pins the top separator to the row's top edge across its full width. The bottom
				// separator is pinned the same way to the bottom edge.
				_TopSeparator.SetLayoutParams()
					.LeftToLeft(ItemView)
					.TopToTop(ItemView)
					.RightToRight(ItemView);

				_BottomSeparator.SetLayoutParams()
					.LeftToLeft(ItemView)
                    .BottomToBottom(ItemView)
					.RightToRight(ItemView);

				#endregion
			}

			#region Nested Implementation Class

			/// <summary>
			/// An inhertior class of <see cref="UITableInputViewHolder"/> with button (<see cref="UIButtonViewHolder"/>)
			/// and subtitle (<see cref="UISubtitleButtonViewHolder"/>) usage.
			/// </summary>
			public class UISubtitleButtonViewHolder : UITableInputViewHolder
			{
				/// <summary>
				/// This 10dp value hides the header's 15dp PaddingY inside this class. The title
				/// and subtitle container therefore uses 25dp side padding and 10dp vertical
				/// padding.
				/// </summary>
				public static readonly int PaddingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(10);

				ConstraintLayout _InputContainer;

				UITextLabel _TitleLabel;
				UITextLabel _SubtitleLabel;

				public virtual string Text { set => _TitleLabel.Text = value; get => _TitleLabel.Text; }
				public virtual string SubtitleText { set => _SubtitleLabel.Text = value; get => _SubtitleLabel.Text; }

				public virtual Action<int> ItemClickHandler { set; get; }

				public override bool Enabled
				{
					// Chains the enabled state to the container and both labels. The getter
					// reports the container.
					set => base.Enabled = _TitleLabel.Enabled = _SubtitleLabel.Enabled = value;
					get => base.Enabled;
				}

				public UISubtitleButtonViewHolder(Context context) : base(context)
                {
                }

                #region UIInitializationHandler

                protected override void InitLayout(Context context, ConstraintLayout view)
				{
					_InputContainer = new ConstraintLayout(context);
					_TitleLabel = new UITextLabel(context);
					_SubtitleLabel = new UITextLabel(context);

					#region Item View implementation

					// A ripple background on the whole row gives visual touch feedback, because
					// the click is handled on ItemView.
					view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITableHeaderViewHolder.ContentBackgroundColor.ToColorStateList(), UITheme.Color.Button.Ripple.ToColorStateList());

					#endregion

					#region Input Container Implementation

					_InputContainer.SetWidthMatchParentHeightWrapContent();
					_InputContainer.SetPadding(PaddingX, PaddingY);
					_InputContainer.SetBackgroundColor(Color.Transparent);

					_TitleLabel.FontDefault(18);
					_TitleLabel.SetSingleLine(true);
					_TitleLabel.SetTextColor(UITheme.Color.Table.Cell.Title);
					_TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

					_SubtitleLabel.SetPaddingTop(ItemSpacingY);
					_SubtitleLabel.FontDefault(UITableHeaderViewHolder.ContentTextSize);
					_SubtitleLabel.SetSingleLine(true);
					_SubtitleLabel.SetTextColor(UITheme.Color.Table.Cell.Subtitle);
					_SubtitleLabel.Ellipsize = TextUtils.TruncateAt.End;

					_InputContainer.AddView(_TitleLabel, _SubtitleLabel);

					#endregion

					view.AddView(_InputContainer);
				}

				protected override void InitConstraint()
				{
					_InputContainer.Id = 101;
					_TitleLabel.Id = 102;
					_SubtitleLabel.Id = 103;

					_InputContainer
						.SetHeightWrapContent<LayoutParams>(0)
						.LeftToLeft(ItemView)
						.TopToTop(ItemView)
						.RightToRight(ItemView);

					_TitleLabel
						.SetHeightWrapContent<LayoutParams>(0)
						.LeftToLeft(_InputContainer)
						.TopToTop(_InputContainer)
						.RightToRight(_InputContainer);

					// The subtitle sits under the title. It shares the container's left edge and
					// the title's right edge, so both lines end at the same point.
					_SubtitleLabel
						.SetHeightWrapContent<LayoutParams>(0)
						.LeftToLeft(_InputContainer)
						.TopToBottom(_TitleLabel)
						.RightToRight(_TitleLabel);
				}

				protected override void InitEvent()
				{
					// The adapter position is read when the click happens, not captured at bind
					// time, so the value stays correct after rows move. NoPosition (-1) occurs
					// while the holder is unbound or being removed; in that case no handler is
					// called.
					base.ItemView.Click += (s, e) =>
					{
						if (AdapterPosition != RecyclerView.NoPosition)
							ItemClickHandler?.Invoke(AdapterPosition);
					};
				}

				#endregion
			}

            /// <summary>
            /// An inhertior class of <see cref="UITableInputViewHolder"/> with textbox usage.
            /// </summary>
            public class UITextboxViewHolder : UITableInputViewHolder
			{
				UIEditText _Editor;

				public virtual string HintText { set => _Editor.Hint = value; get => _Editor.Hint; }
				public virtual string Text
				{
					// The listener is detached while the text is assigned, so a value set by the
					// adapter during binding does not come back through TextChangedHandler as a
					// user edit. Only typing raises the handler.
					set
                    {
						_Editor.TextChanged -= Editor_TextChanged;
						_Editor.Text = value;
						_Editor.TextChanged += Editor_TextChanged;
					}
					get => _Editor.Text;
				}

				public virtual InputTypes InputType { set => _Editor.InputType = value; get => _Editor.InputType; }
				public virtual Action<int, string> TextChangedHandler { set; get; }

				public override bool Enabled
				{
					// Affects only the editor; the row container keeps its own enabled state. The
					// getter reads the editor for the same reason.
					set => _Editor.Enabled = value;
					get => _Editor.Enabled;
				}

				public UITextboxViewHolder(Context context) : base(context)
                {
                }

                #region UIInitializationHandler

                protected override void InitLayout(Context context, ConstraintLayout view)
				{
					_Editor = new UIEditText(context);

					_Editor.SetBackgroundColor(Color.Transparent);
					// PaddingX and PaddingY resolve to the header's 25dp and 15dp here, because
					// this class does not declare its own.
					_Editor.SetPadding(PaddingX, PaddingY);
					_Editor.FontDefault(ContentTextSize);
					_Editor.SetSingleLine(true);
					// Both colour lists map the enabled state to the normal colour. The negated
					// Enabled value selects the disabled colour for when the editor is not
					// enabled.
					_Editor.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
					.SetColor(UITheme.Color.EditText.Textbox.TextDisabled, (UIControlState)(-(int)UIControlState.Enabled))
					.ToColorStateList());
					_Editor.SetTextColor((ColorStateList)new UIColorState(UITableHeaderViewHolder.ContentTextColor, UIControlState.Enabled)
						.SetColor(UITheme.Color.EditText.Textbox.TextDisabled, (UIControlState)(-(int)UIControlState.Enabled)));

					view.AddView(_Editor);
				}

				protected override void InitConstraint()
				{
					_Editor.Id = 101;

					_Editor
						.SetHeightWrapContent<LayoutParams>(0)
						.LeftToLeft(ItemView)
						.TopToTop(ItemView)
						.RightToRight(ItemView);
				}

				protected override void InitEvent()
				{
					_Editor.TextChanged += Editor_TextChanged;
				}

				/// <summary>
				/// Sends the row position and the full current text, not the changed range. The
				/// adapter has to store the value itself, because a recycled holder later shows
				/// another row's text.
				/// </summary>
				protected virtual void Editor_TextChanged(object sender, TextChangedEventArgs e)
				{
					if (AdapterPosition != RecyclerView.NoPosition)
						TextChangedHandler?.Invoke(AdapterPosition, _Editor.Text);
				}

				#endregion
			}

            /// <summary>
            /// An inhertior class of <see cref="UITableInputViewHolder"/> with button usage.
            /// </summary>
            public class UIButtonViewHolder : UITableInputViewHolder
			{
				UITextButton _Button;

				public virtual string Text { set => _Button.Text = value; get => _Button.Text; }

				public virtual Action<int> ItemClickHandler { set; get; }

				public override bool Enabled
				{
					// Sets the container and the button together. The button's colour list
					// switches to the disabled text colour when it is not enabled.
					set => base.Enabled = _Button.Enabled = value;
					get => base.Enabled;
				}

				public UIButtonViewHolder(Context context) : base(context)
				{
				}

				#region UIInitializationHandler

				protected override void InitLayout(Context context, ConstraintLayout view)
				{
					_Button = new UITextButton(context);

					view.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITableHeaderViewHolder.ContentBackgroundColor.ToColorStateList(), UITheme.Color.Button.Ripple.ToColorStateList());

					_Button.SetBackgroundColor(Color.Transparent);
					_Button.SetPadding(PaddingX, PaddingY);
					_Button.FontDefault(ContentTextSize);
					_Button.SetSingleLine(true);
					_Button.SetTextColor((ColorStateList)new UIColorState(UITheme.Color.Theme, UIControlState.Enabled)
					.SetColor(UITheme.Color.EditText.Textbox.TextDisabled, (UIControlState)(-(int)UIControlState.Enabled)));

					view.AddView(_Button);
				}

				protected override void InitConstraint()
				{
					_Button.Id = 101;

					_Button
						.SetHeightWrapContent<LayoutParams>(0)
						.LeftToLeft(ItemView)
						.TopToTop(ItemView)
						.RightToRight(ItemView);
				}

				protected override void InitEvent()
				{
					// The button is made non-clickable so its touches fall through to ItemView,
					// whose ripple background and click handler serve the whole row.
					_Button.Clickable = false;
					base.ItemView.Click += (s, e) =>
					{
						if (AdapterPosition != RecyclerView.NoPosition)
							ItemClickHandler?.Invoke(AdapterPosition);
					};
				}

				#endregion
			}

            /// <summary>
            /// An inhertior class of <see cref="UITableInputViewHolder"/> with switch usage.
            /// </summary>
            public class UIToggleViewHolder : UITableInputViewHolder
			{
				/// <summary>
				/// A 12dp vertical padding, which hides the header's 15dp value for the switch row.
				/// </summary>
				public static readonly int PaddingY = global::Android.Framework.Core.Extension.AndroidUtilities.ToDp(12);

				ConstraintLayout _InputContainer;

				UITextLabel _TitleLabel;
				Switch _Switch;

				public virtual string Text { set => _TitleLabel.Text = value; get => _TitleLabel.Text; }
				/// <summary>
				/// Setting Checked from code does not raise CheckedChangedHandler, because the
				/// handler listens to Click and not to the checked-change event.
				/// </summary>
				public virtual bool Checked { set => _Switch.Checked = value; get => _Switch.Checked; }

				public virtual Action<int, bool> CheckedChangedHandler { set; get; }

				public override bool Enabled
				{
					// Only the title and the switch are toggled; the row container keeps its
					// state. The getter reads the switch.
					set => _TitleLabel.Enabled = _Switch.Enabled = value;
					get => _Switch.Enabled;
				}

				public UIToggleViewHolder(Context context) : base(context)
                {
                }

                #region UIInitializationHandler

                protected override void InitLayout(Context context, ConstraintLayout view)
				{
					_InputContainer = new ConstraintLayout(context);
					_TitleLabel = new UITextLabel(context);
					_Switch = new Switch(context);

					view.SetWidthMatchParentHeightWrapContent();
					view.SetBackgroundColor(UITableHeaderViewHolder.ContentBackgroundColor);

					_InputContainer.SetWidthMatchParentHeightWrapContent();
					_InputContainer.SetPadding(PaddingX, PaddingY);
					_InputContainer.SetBackgroundColor(Color.Transparent);

					_TitleLabel.FontDefault(UITableHeaderViewHolder.ContentTextSize);
					_TitleLabel.SetSingleLine(true);
					_TitleLabel.SetTextColor(UITableHeaderViewHolder.ContentTextColor);
					_TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

					_Switch.SetPaddingLeft(ItemSpacingX);

					_InputContainer.AddView(_TitleLabel, _Switch);

					view.AddView(_InputContainer);
				}

				protected override void InitConstraint()
				{
					_InputContainer.Id = 101;
					_TitleLabel.Id = 102;
					_Switch.Id = 103;

					_InputContainer
						.SetHeightWrapContent<LayoutParams>(0)
						.LeftToLeft(ItemView)
						.TopToTop(ItemView)
						.RightToRight(ItemView);

					// The title fills the space to the left of the switch and shares the switch's
					// bottom edge, which lines the label up with the switch control.
					_TitleLabel
						.SetHeightWrapContent<LayoutParams>(0)
						.LeftToLeft(_InputContainer)
						.TopToTop(_InputContainer)
						.RightToLeft(_Switch)
						.BottomToBottom(_Switch);

					_Switch
						.SetHeightWrapContent<LayoutParams>(0)
						.TopToTop(_InputContainer)
						.RightToRight(_InputContainer);
				}

				protected override void InitEvent()
				{
					// A switch toggles itself before its click listeners run, so _Switch.Checked
					// already holds the new state. For example, tapping an unchecked switch at
					// position 3 reports (3, true).
					_Switch.Click += (s, e) =>
					{
						if (AdapterPosition != RecyclerView.NoPosition)
							CheckedChangedHandler?.Invoke(AdapterPosition, _Switch.Checked);
					};
				}

				#endregion
			}

			#endregion
		}

        #endregion
    }

	/// <summary>
	/// Common base for every holder here. It assigns id 100 to the item view so child constraints
	/// can refer to it.
	/// </summary>
	public class UIBaseRecyclerViewHolder : UIRecyclerViewHolder
    {
        public virtual bool Enabled
        {
            set => ItemView.Enabled = value;
            get => ItemView.Enabled;
        }

		public UIBaseRecyclerViewHolder(View view) : base(view)
        {
			ItemView.Id = 100;
        }

		/// <summary>
		/// The init hooks are virtual and run inside this base constructor, so a subclass
		/// constructor body runs only after its views already exist. Anything the hooks need must
		/// be ready before construction starts.
		/// </summary>
		public UIBaseRecyclerViewHolder(Context context) : base(new ConstraintLayout(context))
		{
			ItemView.Id = 100;

			InitLayout(context, (ConstraintLayout)(object)ItemView);
			InitConstraint();
			InitEvent();
		}

		protected virtual void InitLayout(Context context)
		{
		}

		protected virtual void InitLayout(Context context, ConstraintLayout view)
		{
		}

		protected virtual void InitConstraint()
		{
		}

		protected virtual void InitEvent()
		{
		}
	}
}
