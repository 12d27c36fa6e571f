using Android.Views;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using System;
using System.Collections;
using System.Globalization;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    /// <summary>
    /// Form item that picks one entry of List in the list picker (TreeViewPickerController). Value
    /// is the entry's id (the ItemIdPropertyName property, as text) and the row shows the entry's
    /// description (the DescriptionPropertyName property).
    /// </summary>
    public class ItemPickerInputData : InputData
    {
        public virtual RootController Controller
        {
            get;
        }

        public virtual string ItemIdPropertyName
        {
            get;
        }

        public virtual string DescriptionPropertyName
        {
            get;
        }

        private string _Title;
        public virtual string Title
        {
            get => _Title;
            set => OnViewPropertyChanged(nameof(Title), _Title = value);
        }

        private bool _IsMandatory;
        public virtual bool IsMandatory
        {
            get => _IsMandatory;
            set => OnViewPropertyChanged(nameof(IsMandatory), _IsMandatory = value);
        }

        /// <summary>
        /// Lets the picker's Clear button empty the value.
        /// </summary>
        private bool _AllowDeselect;
        public virtual bool AllowDeselect
        {
            get => _AllowDeselect;
            set => OnViewPropertyChanged(nameof(AllowDeselect), _AllowDeselect = value);
        }

        /// <summary>
        /// Positions in List that the picker leaves out.
        /// </summary>
        public virtual int[] ItemDisabledPosition
        {
            get;
            set;
        }

        private IList _List;
        public virtual IList List
        {
            get => _List;
            set
            {
                // A value that the new list does not hold is no longer a choice, so it is
                // cleared; e.g. an internal inspector when the list becomes the external ones.
                if (value != null && _Value != null && IndexOf(value, _Value) == -1)
                {
                    _Value = null;
                }
                OnViewPropertyChanged(nameof(List), _List = value);
            }
        }

        private string _Value;
        public virtual string Value
        {
            get => _Value;
            // Value is both shown and entered data, so view and input listeners are both notified.
            set => OnPropertyChanged(nameof(Value), _Value = value);
        }

        /// <summary>
        /// The position in List of the chosen entry, null when nothing is chosen; setting a
        /// position outside List clears the value.
        /// </summary>
        public virtual int? Position
        {
            get => _List != null && _Value != null && IndexOf(_List, _Value) is var i && i != -1 ? i : null;
            set => Value = value is int p && _List != null && p >= 0 && p < _List.Count ? GetItemId(_List[p]) : null;
        }

        /// <summary>
        /// The description of the chosen entry, null when nothing is chosen.
        /// </summary>
        public virtual string Text => Position is int p ? GetDescription(_List[p]) : null;

        public override int ItemTypeId => 40;

        public ItemPickerInputData(RootController controller, string title, string item_id_property_name, string description_property_name)
        {
            Controller = controller;
            _Title = title;
            ItemIdPropertyName = item_id_property_name;
            DescriptionPropertyName = description_property_name;
        }

        public ItemPickerInputData(RootController controller, string title, bool mandatory, string item_id_property_name, string description_property_name)
            : this(controller, title, item_id_property_name, description_property_name)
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
            // Reassigned on every bind so a recycled holder opens the picker for this item.
            holder.ItemClickHandler = (p) => ItemClicked();
            holder.SetTitleText(Title, IsMandatory);
            holder.Text = Text;
            holder.IconText = "\uF078";
            holder.Enabled = Enabled;
        }

        /// <summary>
        /// Sets the value from an id of any type, e.g. the index 2 of a list whose ids are "0",
        /// "1", "2".
        /// </summary>
        public virtual void SetValue(object value)
        {
            Value = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        protected virtual void ItemClicked()
        {
            var picker = new TreeViewPickerController(TreeViewPickerController.UIStyle.List, TreeViewPickerController.UISelection.Single,
                ItemIdPropertyName, null, DescriptionPropertyName, List, Position is int p ? new[] { p } : null, ItemDisabledPosition, AllowDeselect)
            {
                Title = Title
            };
            // The picker reports positions in List, or null when cleared.
            picker.OnItemChanged += (x) => Position = x?[0];

            Controller.UIActivity?.PushOrStartActivity(picker);
        }

        protected virtual string GetItemId(object item)
        {
            return Convert.ToString(item.GetType().GetProperty(ItemIdPropertyName).GetValue(item), CultureInfo.InvariantCulture);
        }

        protected virtual string GetDescription(object item)
        {
            return item.GetType().GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
        }

        private int IndexOf(IList list, string value)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (GetItemId(list[i]) == value)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Throws on a null item, since Value is read off it directly.
        /// </summary>
        public static implicit operator string(ItemPickerInputData data) => data.Value;

        public static implicit operator int?(ItemPickerInputData data) => data.Position;
    }
}
