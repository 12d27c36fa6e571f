/*
 * Keeps an observable list of input rows and re-raises each row's view and input change events as
 * collection events that also carry the row and its current index. It subscribes to each row that
 * enters the list and unsubscribes from rows that leave, whether through construction, add,
 * remove, replace or clear. Listeners therefore attach once to the collection instead of to each
 * row.
 */
using TELNORO.Mobile.Inspection.Models;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Enum = System.Enum;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class InputCollection : ObservableCollection<InputData>
    {
        /// <summary>
        /// Handlers receive the collection, the changed row, the row's index from IndexOf and the
        /// original event args.
        /// </summary>
        public event ItemPropertyChangedEventHandler ViewPropertyChanged, InputPropertyChanged;

        public InputCollection() : base()
        {
        }

        public InputCollection(List<InputData> collection) : base(collection)
        {
            // The list-copying base constructor raises no collection events, so the rows passed in
            // must be subscribed directly here.
            foreach (var v in Items)
            {
                v.ViewPropertyChanged += OnViewPropertyChanged;
                v.InputPropertyChanged += OnInputPropertyChanged;
            }
        }

        protected override void ClearItems()
        {
            // Unsubscribing happens before the base clear because the Reset notification arrives
            // after the items are gone, when looping over this finds nothing.
            foreach (var v in this)
            {
                v.ViewPropertyChanged -= OnViewPropertyChanged;
                v.InputPropertyChanged -= OnInputPropertyChanged;
            }

            base.ClearItems();
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
#pragma warning disable CS0612
                // ObservableCollection raises Add, Remove and Replace for one item at a time, so
                // only index 0 of NewItems or OldItems is handled. Move keeps the same rows and
                // needs no change.
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    (e.NewItems[0] as InputData).ViewPropertyChanged += OnViewPropertyChanged;
                    (e.NewItems[0] as InputData).InputPropertyChanged += OnInputPropertyChanged;
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    (e.OldItems[0] as InputData).ViewPropertyChanged -= OnViewPropertyChanged;
                    (e.OldItems[0] as InputData).InputPropertyChanged -= OnInputPropertyChanged;
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    (e.OldItems[0] as InputData).ViewPropertyChanged -= OnViewPropertyChanged;
                    (e.NewItems[0] as InputData).ViewPropertyChanged += OnViewPropertyChanged;

                    (e.OldItems[0] as InputData).InputPropertyChanged -= OnInputPropertyChanged;
                    (e.NewItems[0] as InputData).InputPropertyChanged += OnInputPropertyChanged;
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    foreach (var v in this)
                    {
                        v.ViewPropertyChanged -= OnViewPropertyChanged;
                        v.InputPropertyChanged -= OnInputPropertyChanged;
                    }
                    break;
            }

            // Subscriptions are adjusted before collection listeners are notified.
            base.OnCollectionChanged(e);
        }

        protected virtual void OnInputPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // sender is cast to InputData. A row that reports on behalf of another row passes that
            // row, whose index is -1 if it is not in this collection.
            InputPropertyChanged?.Invoke(this, (InputData)sender, IndexOf((InputData)sender), e);
        }

        protected virtual void OnViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ViewPropertyChanged?.Invoke(this, (InputData)sender, IndexOf((InputData)sender), e);
        }
    }
}
