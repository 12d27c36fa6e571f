using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Android.Framework.Core.UIKit;

using AndroidX.RecyclerView.Widget;

namespace TELNORO.Style.Android.Form
{
    /// <summary>
    /// Base type of a form field that holds other fields (FMBox, FMCardView, FMGroup): it is one
    /// row of the form, and a list of fields that its row shows in an inner list. Subclasses keep
    /// the fields (usually in a FormCollection) and answer every collection member.
    /// </summary>
    public abstract class FMCollection<T>
        : FMData, IFormCollection where T : FMData
    {
        public abstract event NotifyCollectionChangedEventHandler CollectionChanged;
        public abstract event NotifyCollectionChangedEventHandler FormCollectionChanged;

        public abstract T this[int index] { get; set; }
        public abstract int Count { get; }
        public abstract bool IsReadOnly { get; }

        FMData IReadOnlyList<FMData>.this[int index] => this[index];

        public abstract void Add(T item);
        public abstract void Clear();
        public abstract bool Contains(T item);
        public abstract void CopyTo(T[] array, int array_index);
        public abstract int IndexOf(T item);
        public abstract void Insert(int index, T item);
        public abstract bool Remove(T item);
        public abstract void RemoveAt(int index);

        public abstract IEnumerator<T> GetEnumerator();
        IEnumerator<FMData> IEnumerable<FMData>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// A collection binds a UIFormCollectionViewHolder, which shows its fields.
        /// </summary>
        protected internal abstract void OnBindViewHolder(UIFormRecyclerView form_view, global::Android.Views.ViewGroup parent_view, UIFormCollectionViewHolder view, global::Android.Util.Size size, UIPadding margin);

        protected internal sealed override void OnBindViewHolder(UIFormRecyclerView form_view, global::Android.Views.ViewGroup parent_view, UIFormDataViewHolder view, global::Android.Util.Size size, UIPadding margin)
            => OnBindViewHolder(form_view, parent_view, (UIFormCollectionViewHolder)view, size, margin);

        /// <summary>
        /// Returning true asks the form view to rebuild the collection's row; a change of one of its
        /// fields is usually applied to that field's row of the inner list instead.
        /// </summary>
        protected internal abstract bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormCollectionViewHolder view, FormViewContext context);

        protected internal sealed override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
            => ShouldReloadViewHolder(form_view, (UIFormCollectionViewHolder)view, context);

        /// <summary>
        /// The row of a collection: it shows the fields in an inner list, whose rows it reads out by
        /// position (null for a row that is not attached) and whose changes it is told about.
        /// </summary>
        public abstract class UIFormCollectionViewHolder
            : UIFormDataViewHolder, IReadOnlyList<UIFormDataViewHolder>
        {
            /// <summary>
            /// view is the list that holds this row; the base constructor builds the row (InitLayout,
            /// InitConstraint, InitEvent) before a subclass's constructor body runs.
            /// </summary>
            public UIFormCollectionViewHolder(RecyclerView view)
                : base(view.Context)
            {
            }

            public abstract UIFormDataViewHolder this[int index] { get; }
            public abstract int Count { get; }

            public abstract void NotifyItemInserted(int position);
            public abstract void NotifyItemRemoved(int position);
            public abstract void NotifyItemChanged(int position);
            public abstract void NotifyItemMoved(int from_position, int to_position);
            public abstract void NotifyDataSetChanged();

            public abstract IEnumerator<UIFormDataViewHolder> GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
