using Android.Views;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    /// <summary>
    /// Form item that picks one or several entries of a tree (rows linked by ItemIdPropertyName and
    /// ParentIdPropertyName) in the tree picker (TreeViewPickerController). It keeps the chosen ids
    /// and shows the chosen entries' descriptions.
    /// </summary>
    public class TreePickerInputData : InputData
    {
        public virtual RootController Controller
        {
            get;
        }

        public virtual TreeViewPickerController.UISelection Selection
        {
            get;
        }

        public virtual string ItemIdPropertyName
        {
            get;
        }

        public virtual string ParentIdPropertyName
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

        private IList _List;
        public virtual IList List
        {
            get => _List;
            set
            {
                // Ids that the new list does not hold are no longer choices, so they are dropped.
                if (value != null)
                {
                    _Value = _Value.Where(x => IndexOf(value, x) != -1).ToArray();
                }
                OnViewPropertyChanged(nameof(List), _List = value);
            }
        }

        /// <summary>
        /// The chosen ids as they were given or read from List; empty when nothing is chosen.
        /// </summary>
        private object[] _Value = new object[0];
        protected virtual object[] Value
        {
            get => _Value;
            set => OnPropertyChanged(nameof(Value), _Value = value ?? new object[0]);
        }

        /// <summary>
        /// Positions in List of the chosen entries.
        /// </summary>
        public virtual int[] Position => _List == null ? new int[0] : _Value.Select(x => IndexOf(_List, x)).Where(x => x != -1).ToArray();

        /// <summary>
        /// The descriptions of the chosen entries, joined by ", "; null when nothing is chosen.
        /// </summary>
        public virtual string Text => Position.Length == 0 ? null : string.Join(", ", Position.Select(x => GetDescription(_List[x])));

        public override int ItemTypeId => 41;

        public TreePickerInputData(RootController controller, TreeViewPickerController.UISelection selection, string title, string item_id_property_name, string parent_id_property_name, string description_property_name)
        {
            Controller = controller;
            Selection = selection;
            _Title = title;
            ItemIdPropertyName = item_id_property_name;
            ParentIdPropertyName = parent_id_property_name;
            DescriptionPropertyName = description_property_name;
        }

        public TreePickerInputData(RootController controller, TreeViewPickerController.UISelection selection, string title, bool mandatory, string item_id_property_name, string parent_id_property_name, string description_property_name)
            : this(controller, selection, title, item_id_property_name, parent_id_property_name, description_property_name)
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

        public virtual void SetValue(string value)
        {
            Value = value == null ? null : new object[] { value };
        }

        public virtual void SetValue(decimal? value)
        {
            Value = value == null ? null : new object[] { value.Value };
        }

        public virtual void SetValue(decimal[] value)
        {
            Value = value?.Cast<object>().ToArray();
        }

        protected virtual void ItemClicked()
        {
            var picker = new TreeViewPickerController(TreeViewPickerController.UIStyle.TreeView, Selection,
                ItemIdPropertyName, ParentIdPropertyName, DescriptionPropertyName, List, Position, null, AllowDeselect)
            {
                Title = Title
            };
            // The picker reports positions in List, or null when cleared.
            picker.OnItemChanged += (x) => Value = x?.Select(v => GetItemId(_List[v])).ToArray();

            Controller.UIActivity?.PushOrStartActivity(picker);
        }

        protected virtual object GetItemId(object item)
        {
            return item.GetType().GetProperty(ItemIdPropertyName).GetValue(item);
        }

        protected virtual string GetDescription(object item)
        {
            return item.GetType().GetProperty(DescriptionPropertyName).GetValue(item)?.ToString();
        }

        /// <summary>
        /// Ids match when they are the same number, whatever their type (5, 5.0 and "5" are one
        /// id), else when their text is the same.
        /// </summary>
        private int IndexOf(IList list, object value)
        {
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            var is_number = decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var number);
            for (int i = 0; i < list.Count; i++)
            {
                var id = Convert.ToString(GetItemId(list[i]), CultureInfo.InvariantCulture);
                if (is_number && decimal.TryParse(id, NumberStyles.Number, CultureInfo.InvariantCulture, out var id_number) ? id_number == number : id == text)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The first chosen id as text, null when nothing is chosen.
        /// </summary>
        public static implicit operator string(TreePickerInputData data) => data.Value.Length == 0 ? null : Convert.ToString(data.Value[0], CultureInfo.InvariantCulture);

        /// <summary>
        /// The first chosen id as a number, null when nothing is chosen.
        /// </summary>
        public static implicit operator decimal?(TreePickerInputData data) => data.Value.Length == 0 ? null : Convert.ToDecimal(data.Value[0], CultureInfo.InvariantCulture);

        /// <summary>
        /// Every chosen id as a number; empty, never null, when nothing is chosen.
        /// </summary>
        public static implicit operator decimal[](TreePickerInputData data) => data.Value.Select(x => Convert.ToDecimal(x, CultureInfo.InvariantCulture)).ToArray();
    }
}
