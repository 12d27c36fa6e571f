/*
 * Observable list of form entries that wires each entry's value, validation, action and view
 * events on normal insert or replace, unwires them on removal or clear, and re-raises them as
 * collection-level events. Any change to its own items, or a FormCollectionChanged from a nested
 * IFormCollection item, recomputes FormCount and the validation summary through RequestUpdate
 * before FormCollectionChanged is raised. Prompt-style entries are excluded from validation and
 * its summary. The three summary properties raise PropertyChanged only when their value actually
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Style.Android.Form
{
    public class FormCollection
        : ObservableCollection<FMData>, IFormCollection, INotifyMethodInvoked, IFormValidator
    {
        /// <summary>
        /// Always this instance, held through the interface so its GetFormEnumerable member can be
        /// called.
        /// </summary>
        private IFormCollection _FormCollection;

        private int _FormCount;
        private int _NumberOfValidated;
        private bool _IsValidated;

        public virtual string Id { set; get; } = null;
        public virtual int Tag { set; get; } = 0;
        public virtual int FormCount
        {
            get => _FormCount;
            private set
            {
                // The left operand is read before the assignment, so the comparison is old value
                // against new: setting 3 when it is already 3 raises nothing.
                if (_FormCount != (_FormCount = value))
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(FormCount)));
            }
        }
        public virtual bool IsValidated
        {
            get => _IsValidated;
            protected set
            {
                if (_IsValidated != (_IsValidated = value))
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsValidated)));
            }
        }
        public virtual int NumberOfValidated
        {
            get => _NumberOfValidated;
            private set
            {
                if (_NumberOfValidated != (_NumberOfValidated = value))
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NumberOfValidated)));
            }
        }

        /// <summary>
        /// Index within this list, counting Prompt entries, of the first non-Prompt entry that is
        /// not validated; -1 when all pass.
        /// </summary>
        public virtual int TopIndexOfValidateFailedItem => this.ToList().FindIndex(x => x.FormStyle != FormStyle.Prompt && !x.IsValidated);


        public FormCollection() => _FormCollection = this;
        public FormCollection(IEnumerable<FMData> collection)
        {
            _FormCollection = this;
            // Items go through Add, so each one is wired through InsertItem and a duplicate throws
            // ArgumentException.
            foreach (var item in collection)
                Add(item);
        }


        protected override void SetItem(int index, FMData item)
        {
            var replace_item = this[index];
            // Replacing an entry with itself is a no-op, and an entry already held at another
            // index is rejected.
            if (replace_item == item)
                return;
            if (Contains(item))
                throw new ArgumentException("An item with the same element has already been added.");
            // Handlers move from the outgoing entry to the incoming one before the base stores it
            // and raises the Replace notification.
            var replace_item_form_collection = replace_item as IFormCollection;
            if (replace_item_form_collection != null)
                replace_item_form_collection.FormCollectionChanged -= OnFormCollectionChanged;
            replace_item.ValueChanged -= Item_ValueChanged;
            replace_item.ValidateChanged -= Item_ValidateChanged;
            replace_item.ActionInvoked -= Item_ActionInvoked;
            replace_item.ViewChanged -= Item_ViewChanged;
            var item_form_collection = item as IFormCollection;
            if (item_form_collection != null)
                item_form_collection.FormCollectionChanged += OnFormCollectionChanged;
            item.ValueChanged += Item_ValueChanged;
            item.ValidateChanged += Item_ValidateChanged;
            item.ActionInvoked += Item_ActionInvoked;
            item.ViewChanged += Item_ViewChanged;
            base.SetItem(index, item);
        }

        /// <summary>
        /// Inserts through the base directly, with no duplicate check and no event wiring, so this
        /// entry's events are not relayed. The collection-change notification and recount still
        /// happen.
        /// </summary>
        public void InsertCartView(int index, FMData item) => base.InsertItem(index, item);

        protected override void InsertItem(int index, FMData item)
        {
            if (Contains(item))
                throw new ArgumentException("An item with the same element has already been added.");
            var item_form_collection = item as IFormCollection;
            if (item_form_collection != null)
                item_form_collection.FormCollectionChanged += OnFormCollectionChanged;
            item.ValueChanged += Item_ValueChanged;
            item.ValidateChanged += Item_ValidateChanged;
            item.ActionInvoked += Item_ActionInvoked;
            item.ViewChanged += Item_ViewChanged;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var replace_item = this[index];
            var replace_item_form_collection = replace_item as IFormCollection;
            if (replace_item_form_collection != null)
                replace_item_form_collection.FormCollectionChanged -= OnFormCollectionChanged;
            replace_item.ValueChanged -= Item_ValueChanged;
            replace_item.ValidateChanged -= Item_ValidateChanged;
            replace_item.ActionInvoked -= Item_ActionInvoked;
            replace_item.ViewChanged -= Item_ViewChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Handlers are detached while the entries are still present, since after
            // base.ClearItems there is nothing left to iterate.
            foreach (var item in this)
            {
                var item_form_collection = item as IFormCollection;
                if (item_form_collection != null)
                    item_form_collection.FormCollectionChanged -= OnFormCollectionChanged;
                item.ValueChanged -= Item_ValueChanged;
                item.ValidateChanged -= Item_ValidateChanged;
                item.ActionInvoked -= Item_ActionInvoked;
                item.ViewChanged -= Item_ViewChanged;
            }
            base.ClearItems();
        }



        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Own changes raise CollectionChanged first, then take the same path as
            // nested-collection changes, with this list as sender.
            base.OnCollectionChanged(e);
            OnFormCollectionChanged(this, e);
        }
        protected virtual void OnFormCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Counts distinct Functional entries from GetFormEnumerable; Distinct drops an entry
            // that is reached more than once.
            FormCount = _FormCollection.GetFormEnumerable(x => x.FormStyle == FormStyle.Functional).Distinct().Count();
            RequestUpdate();
            FormCollectionChanged?.Invoke(sender, e);
        }
        public virtual event NotifyCollectionChangedEventHandler FormCollectionChanged;


        public virtual event MethodInvokedEventHandler MethodInvoked;
        protected virtual void OnMethodInvoked(MethodInvokedEventArgs e) => MethodInvoked?.Invoke(this, e);


        public virtual bool Validate()
        {
            // Start and end are announced through MethodInvoked with the names "Validateing" and
            // "Validate". Each item's own result is ignored, and the answer comes from the
            // recomputed IsValidated.
            OnMethodInvoked(new MethodInvokedEventArgs(nameof(Validate) + "ing", null));
            foreach (var fm in this.Where(x => x.FormStyle != FormStyle.Prompt))
                fm.Validate();
            RequestUpdate();
            OnMethodInvoked(new MethodInvokedEventArgs(nameof(Validate), null));
            return IsValidated;
        }

        public virtual event FormCollectionValidateChangedEventHandler ValidateChanged;
        protected virtual void Item_ValidateChanged(FMData data)
        {
            // Prompt entries never affect the summary, so their validation changes are not
            // relayed.
            if (data.FormStyle == FormStyle.Prompt)
                return;
            RequestUpdate();
            ValidateChanged?.Invoke(this, data);
        }

        public virtual event FormCollectionValueChangedEventHandler ValueChanged;
        protected virtual void Item_ValueChanged(FormValueContext context) => ValueChanged?.Invoke(this, context);

        public virtual event FormCollectionActionInvokedEventHandler ActionInvoked;
        protected virtual void Item_ActionInvoked(FormActionContext context) => ActionInvoked?.Invoke(this, context);


        public virtual event FormViewChangedEventHandler ViewChanged;
        protected virtual void Item_ViewChanged(FormViewContext context) => ViewChanged?.Invoke(context);

        private void RequestUpdate()
        {
            // The two figures use different scopes. NumberOfValidated counts validated Functional
            // entries from GetFormEnumerable, while IsValidated checks only this list's direct
            // non-Prompt entries. With three such entries of which two pass, IsValidated is false;
            // an empty set gives 0 == 0 and so true.
            var source = this.Where(x => x.FormStyle != FormStyle.Prompt).ToArray();
            NumberOfValidated = _FormCollection.GetFormEnumerable(x => x.FormStyle == FormStyle.Functional).Distinct().Count(x => x.IsValidated);
            IsValidated = source.Count(x => x.IsValidated) == source.Length;
        }

        /// <summary>
        /// ObservableCollection implements PropertyChanged explicitly, so callers subscribe through
        /// this interface view to observe FormCount, IsValidated and NumberOfValidated.
        /// </summary>
        public System.ComponentModel.INotifyPropertyChanged INotifyPropertyChanged() => this;
    }
}
