/*
 * A read-only form row that shows one audit trail entry inside a card. The constructor stores six
 * values, and OnBindViewHolder copies them onto the nested view holder's write-only setters and
 * then disables the holder. The view holder builds its controls in InitLayout and positions them
 * in InitConstraint: date and time zone on the first row, title with a "Submit to" caption and
 * value on the second, then a comments block and a status label. ShouldReloadViewHolder returns
 * false for every context, so shown values change only when the row is bound again.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Hardware.Camera2;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO;
using TELNORO.Common.Utilities;
using Java.Nio;
using Newtonsoft.Json.Linq;
using Plugin.DeviceInfo;

using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMAuditTrail : FMData
    {
        /// <summary>
        /// Cached once per type and returned by ViewType, pairing this data class with its view
        /// holder.
        /// </summary>
        private static readonly Type _ViewType = typeof(UIFormActionViewControlViewHolder);

        public override FormStyle FormStyle => FormStyle.Functional;

        /// <summary>
        /// Integer type id for this row; FMLinkText uses 60 and hands 61 to its inner item
        /// delegate.
        /// </summary>
        protected internal override int ViewTypeId => 21;


        protected internal override Type ViewType => FMAuditTrail._ViewType;

        public DateTime AuditDatetime { get; set; }

        public string TimeZone { get; set; }

        public string Title { get; set; }

        public string SubmitTo { get; set; }

        public string Comments { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Values are stored as given, with no null or empty checks; they are applied to the labels
        /// only in OnBindViewHolder.
        /// </summary>
        public FMAuditTrail(DateTime auditdatetime, string timeZone, string title, string submitTo, string comments, string status)
        {
            this.AuditDatetime = auditdatetime;
            this.TimeZone = timeZone;
            this.Title = title;
            this.SubmitTo = submitTo;
            this.Comments = comments;
            this.Status = status;
        }

        /// <summary>
        /// Ignores view_type and always builds the audit trail holder from the RecyclerView's
        /// context.
        /// </summary>
        protected internal override FMData.UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UIFormActionViewControlViewHolder(view.Context);
        }

        /// <summary>
        /// The cast assumes the holder came from OnCreateViewHolder. Each setter writes straight
        /// into a label, and the holder is then disabled, so a recycled holder shows only the
        /// latest bound entry.
        /// </summary>
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, FMData.UIFormDataViewHolder view, Size size, UIPadding margin)
        {

            UIFormActionViewControlViewHolder t_view = (UIFormActionViewControlViewHolder)view;

            t_view.AuditDatetime = this.AuditDatetime;
            t_view.TimeZone = this.TimeZone;
            t_view.Title = this.Title;
            t_view.SubmitTo = this.SubmitTo;
            t_view.Comments = this.Comments;
            t_view.Status = this.Status;
            t_view.Enabled = false;
        }

        /// <summary>
        /// Returns false whatever the context, so view-change notifications never update this row's
        /// labels directly.
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, FMData.UIFormDataViewHolder view, FormViewContext context)
        {
            UIFormActionViewControlViewHolder t_view = (UIFormActionViewControlViewHolder)view;

            return false;
        }


        public class UIFormActionViewControlViewHolder : FMData.UIFormDataViewHolder
        {
            /// <summary>
            /// Spacing and corner values are computed once through AndroidUtilities.ToDp when the
            /// type is initialised and shared by every holder.
            /// </summary>
            public static readonly int ItemSpacingTop = AndroidUtilities.ToDp(5);
            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);
            public static readonly int ItemSpacingY = AndroidUtilities.ToDp(12);
            public static readonly int CardCornerRadius = AndroidUtilities.ToDp(3);

            //==============================================================================================
            //  Components
            //==============================================================================================
            #region Components

            private ConstraintLayout _MainContainer;

            /// <summary>
            /// Outer card that wraps _MainContainer; its background is a themed stroke drawable
            /// using CardCornerRadius.
            /// </summary>
            private UICardView _CardContainer;

            public UITextLabel _AuditDatetimeLabel;

            public UITextLabel _TitleLabel;

            public UITextLabel _TimeZoneLabel;

            public UITextLabel _SubmitToLabel;

            public UITextLabel _CommentsLabel;

            public UITextLabel _StatusLabel;

            /// <summary>
            /// Fixed caption placed to the left of _SubmitToLabel; it gets no Id in InitConstraint,
            /// unlike the other labels.
            /// </summary>
            public UITextLabel _SubmitToTitleLabel;

            #endregion

            /// <summary>
            /// The getter reads only the main container. The setter changes the container and the
            /// date, title and status labels, leaving the time zone, submit-to and comments labels
            /// untouched.
            /// </summary>
            public override bool Enabled { get => this._MainContainer.Enabled;
                set {
                    _MainContainer.Enabled = _AuditDatetimeLabel.Enabled = _TitleLabel.Enabled = _StatusLabel.Enabled = value;
                }
            }

            public virtual DateTime AuditDatetime
            {
                // Formats with a day/month/year and 24-hour time pattern. The "/" is replaced by
                // the current culture's date separator and "|" is written as a literal character.
                set { _AuditDatetimeLabel.Text = value.ToString("dd/MM/yyyy| HH:mm"); }
            }

            /// <summary>
            /// These setters are write-only. An entry can be pushed into the labels but never read
            /// back from the holder.
            /// </summary>
            public virtual string TimeZone { set { _TimeZoneLabel.Text = value; } }

            public virtual string Title { set { _TitleLabel.Text = value; } }

            public virtual string SubmitTo { set { _SubmitToLabel.Text = value; } }

            public virtual string Comments { set { _CommentsLabel.Text = value; } }

            public virtual string Status { set { _StatusLabel.Text = value; } }

            public UIFormActionViewControlViewHolder( Context context) : base(context)
            {

            }

            /// <summary>
            /// The labels are created before any styling so that InitConstraint can refer to each
            /// of them. View tree: view, then _CardContainer, then _MainContainer, then all seven
            /// labels.
            /// </summary>
            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                Color t_label_color = Color.Rgb(113, 113, 113);
                Color t_comment_stroke_color = Color.Rgb(214, 214, 214);
                Color t_comment_ripple_color = Color.Rgb(234, 234, 234);
                Color t_comment_background_color = Color.Rgb(240, 240, 240);

                _CardContainer = new UICardView(context);

                _MainContainer = new ConstraintLayout(context);

                _AuditDatetimeLabel = new UITextLabel(context);

                _TitleLabel = new UITextLabel(context);

                _TimeZoneLabel = new UITextLabel(context);

                _SubmitToLabel = new UITextLabel(context);

                _CommentsLabel = new UITextLabel(context);

                _StatusLabel = new UITextLabel(context);

                _SubmitToTitleLabel = new UITextLabel(context);
                _SubmitToTitleLabel.Text = "Submit to : ";

                // Outer view is transparent and width-filling, so only the card's background draws
                // the entry's border.
                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Color.Transparent);

                _MainContainer.SetWidthMatchParentHeightWrapContent();
                _MainContainer.SetPadding(FMAuditTrail.UIFormActionViewControlViewHolder.ItemSpacingX, FMAuditTrail.UIFormActionViewControlViewHolder.ItemSpacingY);

                _CardContainer.SetWidthMatchParentHeightWrapContent();
                _CardContainer.SetCardBackgroundColor((int)Color.Transparent);
                _CardContainer.Radius = (float)FMAuditTrail.UIFormActionViewControlViewHolder.CardCornerRadius;
                // The card draws its rounded outline from its Background drawable, with corner
                // radius and stroke width 2, while its card colour stays transparent.
                _CardContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable((int)FMAuditTrail.UIFormActionViewControlViewHolder.CardCornerRadius, 2,Color.WhiteSmoke, Color.Transparent);

                UIThemeFont.FontDefaultBold(_AuditDatetimeLabel, 14);
                _AuditDatetimeLabel.SetTextColor(t_label_color);

                UIThemeFont.FontDefaultBold(_TitleLabel, 14);
                _TitleLabel.SetTextColor(t_label_color);

                UIThemeFont.FontDefaultBold(_TimeZoneLabel, 14);
                // Time zone, submit-to and comments text use the theme's placeholder colour to set
                // them apart from the grey bold labels.
                _TimeZoneLabel.SetTextColor(UITheme.Color.EditText.Textbox.Placeholder.ToColorStateList());

                UIThemeFont.FontDefaultBold(_SubmitToLabel, 14);
                _SubmitToLabel.SetTextColor(UITheme.Color.EditText.Textbox.Placeholder.ToColorStateList());

                // Comments and status use the same drawable shape arguments and differ only in the
                // fourth colour argument: ripple grey for comments, stroke grey for status.
                _CommentsLabel.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 1, t_comment_background_color, t_comment_ripple_color, UITheme.Color.Button.Ripple);
                _CommentsLabel.SetTextColor(UITheme.Color.EditText.Textbox.Placeholder.ToColorStateList());

                _StatusLabel.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 1, t_comment_background_color, t_comment_stroke_color, UITheme.Color.Button.Ripple);
                UIThemeFont.FontDefaultBold(_StatusLabel, 14);
                _StatusLabel.SetTextColor(t_label_color);

                _SubmitToTitleLabel.TextSize = 14;
                // Caption text is truncated with an ellipsis at the end when space runs short.
                _SubmitToTitleLabel.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;

                // All labels must be children of _MainContainer before InitConstraint, because the
                // constraints anchor them to that layout and to each other.
                _MainContainer.AddView(_AuditDatetimeLabel, _TitleLabel,_TimeZoneLabel,_SubmitToLabel,_CommentsLabel,_StatusLabel,_SubmitToTitleLabel);

                _CardContainer.AddView(_MainContainer);

                view.AddView(_CardContainer);
            }

            protected override void InitConstraint()
            {
                // Explicit Ids let ConstraintLayout resolve the sibling references used below;
                // they only need to be unique within this holder.
                _CardContainer.Id = 101;
                _MainContainer.Id = 102;
                _AuditDatetimeLabel.Id = 103;
                _TitleLabel.Id = 104;
                _TimeZoneLabel.Id = 105;
                _SubmitToLabel.Id = 106;
                _CommentsLabel.Id = 107;
                _StatusLabel.Id = 108;

                // Date runs from the left edge up to the time zone label, which sits top-right, so
                // a long date cannot overlap it.
                _AuditDatetimeLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToTop(_MainContainer).RightToLeft(_TimeZoneLabel);
                _TimeZoneLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_MainContainer).RightToRight(_MainContainer);

                // Second row sits below the time zone label with a top margin of ItemSpacingX. The
                // title is bounded on the right by the caption, and the caption by the submit-to
                // value at the right edge.
                _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft( _MainContainer).TopToBottom(_TimeZoneLabel).RightToLeft(_SubmitToTitleLabel);
                _TitleLabel.SetDpMarginTop(ItemSpacingX);
                _SubmitToTitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_TitleLabel).RightToLeft(_SubmitToLabel);
                _SubmitToLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_TitleLabel).RightToRight(_MainContainer);

                // Comments span the full width under the submit-to value, with horizontal padding
                // ItemSpacingY and vertical padding ItemSpacingX.
                _CommentsLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToBottom(_SubmitToLabel).RightToRight(_MainContainer);
                _CommentsLabel.SetPadding(ItemSpacingY,ItemSpacingX);
                _CommentsLabel.SetDpMarginTop(ItemSpacingTop);

                // Status is left-aligned under the comments with no right constraint, so it wraps
                // to its text width.
                _StatusLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToBottom(_CommentsLabel);
                _StatusLabel.SetPadding(ItemSpacingY,ItemSpacingTop);
                _StatusLabel.SetDpMarginTop(ItemSpacingTop);


            }

            protected override void InitEvent()
            {

            }

        }

    }
}
