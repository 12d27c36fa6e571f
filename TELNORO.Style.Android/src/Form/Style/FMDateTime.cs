/*
 * Form field that shows a date, a time, a duration string or a time-zone choice in a touchable
 * text row, and opens the matching picker when the row is tapped. The DateTimeStyle given at
 * construction decides both what OnBindViewHolder displays and what ItemClicked opens. The date
 * and time pickers write back through Value. The time-zone list path goes through Position and
 * SetValue(int?), which read an ID and a description from the chosen item by reflection. Setting
 * List clears any time-zone selection, so List has to be set before Position or ValueText.
 */
using Android.App;
using Android.Content;
using Android.Framework.Core.Application;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Common.Utilities.Extension;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using Android.Views;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMDateTime
        : FMEditText
    {
        /// <summary>
        /// Two-digit day and month, then a four-digit year, separated by slashes; SetValue(string,
        /// string) can use the same format to parse text back into Value.
        /// </summary>
        public const string DateFormat = "dd/MM/yyyy";
        /// <summary>
        /// 24-hour clock with two-digit hour and minute, so half past two in the afternoon renders
        /// as 14:30.
        /// </summary>
        public const string TimeFormat = "HH:mm";
        /// <summary>
        /// Time-zone source items; each must expose public properties named by ItemIdPropertyName
        /// and DescriptionPropertyName, which SetValue and ItemClicked read by reflection.
        /// </summary>
        private IList _List;
        private string _Title;
        private string _Duration;
        private DateTime? _Value;
        private string _ValueText;
        private bool _IsMandatory;
        private string _Property;
        private string _Text;
        /// <summary>
        /// Index into _List of the current time-zone choice, or null when none is chosen; kept in
        /// step with _ValueText and _Text.
        /// </summary>
        private int? _Position;

        public virtual ApplicationController Controller { get; }

        public virtual int? Position
        {
            set => SetValue(value);
            get => _Position;
        }
        public virtual string ItemIdPropertyName { get; }
        public virtual string DescriptionPropertyName { get; }
        public virtual int[] ItemDisabledPosition { set; get; }
        public virtual bool AllowDeselect { set; get; }

        public virtual DateTimeStyle Style { get; }

        public virtual DateTime? Value
        {
            // Stores the new value first, then raises an all-changed notification for it under the
            // name Value.
            set => InvokeAllChanged(FormAction.Input, nameof(Value), _Value = value);
            get => _Value;
        }
        public virtual string SetTitle
        {
            // The change is reported under the name Title, and OnBindViewHolder reads this field
            // rather than the base Title.
            set => InvokeViewChanged(FormAction.System, nameof(Title), _Title = value);
            get => _Title;
        }
        public virtual string Property
        {
            set => InvokeViewChanged(FormAction.System, nameof(Property), _Property = value);
            get => _Property;
        }
        protected internal override int ViewTypeId => 20;

        public virtual string Duration
        {
            set => InvokeAllChanged(FormAction.Input, nameof(Duration), _Duration = value);
            get => _Duration;
        }

        public override string Text
        {
            set => InvokeViewChanged(FormAction.System, nameof(Text), _Text = value);
            get => _Text;
        }
        public virtual IList List
        {
            set => SetList(value);
            get => _List;
        }
        public virtual string ValueText
        {
            // Resolves the code against List through the private SetValue(string); a code with no
            // match clears the whole selection.
            set => SetValue(value);
            get => _ValueText;
        }
        public bool RequiredTitle { get; set; } = false;
        /// <summary>
        /// The title goes into _Title directly with no change notification, while Property goes
        /// through its setter and raises one; the reflected property names are fixed to the
        /// time-zone columns.
        /// </summary>
        public FMDateTime(ApplicationController controller, bool IsTitleRequired, DateTimeStyle style, string property, string title, bool mandatory, int? length = default, params IFormValidatorListerner[] listerner)
            : base(title, mandatory, length, listerner)
        {
            this.Controller = controller;
            this.Style = style;
            this.Property = property;
            this._Title = title;
            ItemIdPropertyName = "TIMEZONE_CODE";
            DescriptionPropertyName = "TIMEZONE_DESCRIPTION";
            this.RequiredTitle = IsTitleRequired;
        }

        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UITouchableTextInputViewHolder(view.Context);
        }

        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, global::Android.Util.Size size,
            UIPadding margin)
        {
            UITouchableTextInputViewHolder x = (UITouchableTextInputViewHolder)view;
            x.ItemClickHandler = (p) => ItemClicked(x.ItemView.Context);
            x.SetTitleText(SetTitle, IsMandatory);
            x.Enabled = Enabled;
            x.RequiredTitleLable = this.RequiredTitle;

            // Date and Time format Value (a null Value passes null text), Duration shows the raw
            // Duration string, and TimeZone shows the description taken from the chosen item.
            if (this.Style == DateTimeStyle.Date)
            {
                x.Text = Value?.ToString(DateFormat);
                x.IconText = "\uf073";
            }
            else if (this.Style == DateTimeStyle.Time)
            {
                x.Text = Value?.ToString(TimeFormat);
                x.IconText = "\uf017";
            }
            else if (this.Style == DateTimeStyle.Duration)
            {
                x.Text = Duration;
                x.IconText = "\uf017";
            }
            else if (this.Style == DateTimeStyle.TimeZone)
            {
                x.Text = Text;
                x.IconText = "\uf017";

            }
        }

        /// <summary>
        /// Parses with the invariant culture and the exact format; any mismatch, including null
        /// input, sets Value to null. With TimeFormat, parsing 07:45 yields that time on the
        /// current date, because the format carries no date part.
        /// </summary>
        public virtual void SetValue(string value, string format)
        {

            Value = DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : (DateTime?)null;
        }

        public void SetValue(int? position)
        {
            // ElementAtOrDefault returns null for an index outside the list, so a position of 5 on
            // a three-item list, a negative or null position, or a null List all fall into the
            // clearing branch.
            var item = position.HasValue ? List?.Cast<object>().ElementAtOrDefault(position.Value) : null;
            if (item != null)
            {
                this._Position = position;
                // Fields are set directly, so no ValueText or Position notification fires; the
                // only notification is the single Text view change below.
                this._ValueText = item.GetType().GetProperty(ItemIdPropertyName).GetValue(item)?.ToString();
                this._Text = item.GetType().GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            }
            else
            {
                this._Position = null;
                this._Text = this._ValueText = null;
            }

            InvokeViewChanged(FormAction.Input, nameof(Text), _Text);
        }

        private void SetValue(string value)
        {
            // Compares the string form of each item's ID property; with duplicate IDs the first
            // match wins, and IndexOf then returns the first index holding an item equal to it.
            var item = List?.Cast<object>().FirstOrDefault(x => value == x.GetType().GetProperty(ItemIdPropertyName).GetValue(x)?.ToString());
            if (item != null)
            {
                _Position = List.IndexOf(item);
                _ValueText = item.GetType().GetProperty(ItemIdPropertyName).GetValue(item)?.ToString();
                _Text = item.GetType().GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
            }
            else
            {
                _Position = null;
                _Text = this._ValueText = null;
            }

            // Unlike SetValue(int?), this raises a value change for ValueText with the System
            // action, not a Text view change.
            InvokeValueChanged(FormAction.System, nameof(ValueText), _ValueText);
        }

        private void SetList(IList list)
        {
            // A new list makes the old index meaningless, so position, code and description are
            // cleared; Value itself is kept and announced again.
            this._List = list;
            this._Position = null;
            this._Text = this._ValueText = null;

            InvokeAllChanged(FormAction.System, nameof(Value), _Value);
        }

        protected virtual void ItemClicked(global::Android.Content.Context context)
        {
            if (Style == DateTimeStyle.Date)
            {
                DatePickerDialog dialog = new DatePickerDialog(context);
                // The dialog opens on the current Value, or on today when none is set; the chosen
                // date goes through the Value setter so change notifications fire.
                dialog.UpdateDate(Value ?? DateTime.Now);
                dialog.DateSet += (s, e) => Value = e.Date;
                dialog.Show();
                return;
            }

            if (Style == DateTimeStyle.Time)
            {
                // Only hour and minute are kept, with the date fixed at January 1 of
                // DateTime.MinValue's year, so picking 14:30 gives year 1, January 1, 14:30. The
                // dialog starts at the current Value, or midnight when none is set, and uses
                // 24-hour mode.
                TimePickerDialog dialog = new TimePickerDialog(context, (s, e) => Value = new DateTime(DateTime.MinValue.Year, 1, 1, e.HourOfDay, e.Minute, 0), Value?.Hour ?? 0, Value?.Minute ?? 0, true);
                dialog.Show();
                return;
            }
            if (Style == DateTimeStyle.TimeZone)
            {
                // Single-selection list picker that preselects _Position, or -1 when nothing is
                // chosen; a null List is replaced by an empty one. Duration style has no branch,
                // so a tap on it does nothing.
                TreeViewPickerController controller = new TreeViewPickerController(TreeViewPickerController.UIStyle.List, TreeViewPickerController.UISelection.Single,
                    ItemIdPropertyName, null, DescriptionPropertyName, _List ?? new List<string>(),
                    new int[] { _Position ?? -1 }, this.ItemDisabledPosition, this.AllowDeselect);

                controller.Title = this.DescriptionPropertyName;

                // A null or empty selection clears Position; otherwise the first selected index
                // goes through SetValue(int?).
                controller.OnItemChanged += (v) => Position = v is null || !v.Any() ? (int?)null : v.First();

                // When the controller has no UIActivity, nothing is shown.
                Controller.UIActivity?.PushOrStartActivity(controller);
                return;
            }
        }

        public static implicit operator DateTime?(FMDateTime data)
        {
            return data.Value;
        }
    }
}
