/*
 * Holds one date or time answer for an input list row, shows it in a touchable text row, and edits
 * it through the platform date or time picker dialog. Binding copies the title, mandatory flag,
 * enabled state and formatted value into the holder, and hooks row taps to ItemClicked. A picked
 * or parsed value goes back through the Value setter, which raises both the view and the input
 * change events.
 */
using Android.App;
using Android.Framework.Core.Application;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using System;
using System.Globalization;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class DateTimeInputData : InputData
    {
        /// <summary>
        /// Display formats Value with these using the current culture; SetTime parses TimeFormat
        /// with the invariant culture.
        /// </summary>
        public const string
            DateFormat = @"dd/MM/yyyy",
            TimeFormat = @"HH:mm";

        public virtual DateTimeStyle Style
        {
            get;
        }

        private string _Title;
        public virtual string Title
        {
            get => _Title;
            set => OnViewPropertyChanged(nameof(Title), _Title = value);
        }

        private DateTime? _Value;
        public virtual DateTime? Value 
        {
            get => _Value;
            // Value changes raise both the view and input events, unlike Title and IsMandatory,
            // which raise only the view event, so input listeners hear only answer changes.
            set => OnPropertyChanged(nameof(Value), _Value = value);
        }

        private bool _IsMandatory;
        public virtual bool IsMandatory 
        {
            get => _IsMandatory;
            set => OnViewPropertyChanged(nameof(IsMandatory), _IsMandatory = value);
        }

        public override int ItemTypeId => 20;

        public DateTimeInputData(DateTimeStyle style, string title)
        {
            Style = style;
            _Title = title;
        }

        public DateTimeInputData(DateTimeStyle style, string title, bool mandatory) : this(style, title) 
        {
            _IsMandatory = mandatory;
        }

        public override UIInputViewHolder OnCreateViewHolder(ViewGroup view)
        {
            return new UITouchableTextInputViewHolder(view.Context);
        }

        public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
        {
            var holder = view as UITouchableTextInputViewHolder;
            holder.ItemClickHandler = (p) => ItemClicked(holder.ItemView.Context);
            holder.SetTitleText(Title, IsMandatory);
            holder.Enabled = Enabled;


            // Date style shows day/month/year, and every other style is treated as a time. A null
            // Value leaves the text null.
            switch (Style)
            {
                case DateTimeStyle.Date:
                    holder.Text = Value?.ToString(DateFormat);
                    holder.IconText = "\uF073";
                    break;
                default:
                    holder.Text = Value?.ToString(TimeFormat);
                    holder.IconText = "\uF017";
                    break;
            }
        }

        public virtual void SetValue(string value, string format)
        {
            // Any text that does not match format exactly, including null, clears Value to null
            // rather than keeping the old value.
            Value = DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var v) ? v : (DateTime?)null;
        }

        public virtual void SetTime(string value)
        {
            // With a time-only format the parsed date part is the current date, so "14:05" gives
            // today at 14:05:00, while the time picker below stores 1 January of year 1.
            Value = DateTime.TryParseExact(value, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var v) ? v : (DateTime?)null;
        }

        protected virtual void ItemClicked(Android.Content.Context context)
        {
            switch (Style)
            {
                case DateTimeStyle.Date:
                    DatePickerDialog date_pick = new DatePickerDialog(context);
                    // The dialog starts on the stored date, or on today when Value is empty, and
                    // the picked date replaces Value as a whole.
                    date_pick.UpdateDate(Value.HasValue ? Value.Value : DateTime.Now);
                    date_pick.DateSet += (s, e) => Value = e.Date;
                    date_pick.Show();
                    break;
                default:
                    // A 24-hour dialog opens at the stored hour and minute, or at 00:00 when Value
                    // is empty. Only hour and minute are kept, on the fixed date 1 January of year
                    // 1, with seconds set to zero.
                    TimePickerDialog time_pick = new TimePickerDialog(context, (s, e) => Value = new DateTime(DateTime.MinValue.Year, 1, 1, e.HourOfDay, e.Minute, 0), Value.HasValue ? Value.Value.Hour : 0, Value.HasValue ? Value.Value.Minute : 0, true);
                    time_pick.Show();
                    break;
            }
        }

        /// <summary>
        /// Lets the row stand in for its answer, returning Value as is.
        /// </summary>
        public static implicit operator DateTime?(DateTimeInputData data) => data.Value;
    }
}
