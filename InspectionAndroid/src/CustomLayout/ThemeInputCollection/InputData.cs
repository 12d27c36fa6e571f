/*
 * Base for one row of an input list: each subclass supplies a row type id, creates its own view
 * holder and fills that holder on binding. Rows report changes through two events:
 * ViewPropertyChanged for changes that only affect display, and InputPropertyChanged for changes
 * to the entered answer. OnPropertyChanged raises both. The nested UIInputViewHolder is the shared
 * base for row holders and provides common margin and spacing values.
 */
using Android.Framework.Core;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities;
using TELNORO.Style.Android.UIKit;
using Java.Lang;
using System.ComponentModel;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public abstract class InputData
    {
        public abstract int ItemTypeId 
        {
            get;
        }

        private bool _Enabled = true;
        public virtual bool Enabled
        {
            get => _Enabled;
            // Rows start enabled. Toggling raises only the view event, because the answer itself
            // does not change.
            set => OnViewPropertyChanged(nameof(Enabled), _Enabled = value);
        }

        public abstract UIInputViewHolder OnCreateViewHolder(Android.Views.ViewGroup view);
        /// <summary>
        /// property_name is the name from the change that caused the rebind; the subclasses here
        /// ignore it and rebind every field.
        /// </summary>
        public abstract void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name);

        public event PropertyChangedEventHandler ViewPropertyChanged, InputPropertyChanged;

        protected virtual void OnViewPropertyChanged(string property_name) => ViewPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        /// <summary>
        /// The value argument is unused. It lets setters pass the assignment as an argument, as in
        /// OnViewPropertyChanged(nameof(Title), _Title = value), so the field is updated before
        /// listeners run.
        /// </summary>
        protected virtual void OnViewPropertyChanged<Labelalue>(string property_name, Labelalue value) => ViewPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));

        /// <summary>
        /// Raises the input event with data as sender, which lets one row report a change on behalf
        /// of another.
        /// </summary>
        protected virtual void OnInputPropertyChanged(InputData data, string property_name) => InputPropertyChanged?.Invoke(data, new PropertyChangedEventArgs(property_name));
        protected virtual void OnInputPropertyChanged(string property_name) => InputPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        protected virtual void OnInputPropertyChanged<Labelalue>(string property_name, Labelalue value) => InputPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));

        protected virtual void OnPropertyChanged(string property_name)
        {
            // View listeners run before input listeners, and both receive the same property name.
            ViewPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
            InputPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        }

        protected virtual void OnPropertyChanged<Labelalue>(string property_name, Labelalue value)
        {
            ViewPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
            InputPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        }

        public abstract class UIInputViewHolder : UIBaseRecyclerViewHolder
        {
            public static readonly int
                MarginX = AndroidUtilities.ToDp(25),
                MarginY = AndroidUtilities.ToDp(25);

            public static readonly int
                ItemSpacingX = AndroidUtilities.ToDp(10),
                ItemSpacingY = AndroidUtilities.ToDp(30);

            public UIInputViewHolder(Android.Content.Context context) : base(context)
            {

            }

            public virtual void SetPadding(int left, int top, int right, int bottom)
            {
                ItemView.SetPadding(left, top, right, bottom);
            }
        }
    }
}
