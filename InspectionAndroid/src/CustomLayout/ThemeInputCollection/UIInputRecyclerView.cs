/*
 * Shows an InputCollection as a vertical list with one row per input, where each input creates and
 * binds its own view holder. The adapter delegates always read the current collection, so
 * assigning a new one and notifying is enough to swap content. Structural changes in the
 * collection are turned into matching adapter notifications. A view property change updates that
 * property on the row's live holder, or rebinds the row if it is not on screen. Each bound row
 * receives the configured padding (25dp left and right by default), and rows are spaced 30dp apart
 * by default; changing either setting refreshes every row.
 */
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class UIInputRecyclerView : RecyclerView
    {
        private InputCollection _Collection;
        private UIVerticalSpacingItemDecorator _ItemDecorator;
        private UIRecyclerViewAdapter _Adapter;

        private UIPadding _ViewHolderPadding;
        private int _ViewHolderSpacingY;

        public virtual InputCollection Collection
        {
            get => _Collection;
            set
            {
                // Detaches from the previous collection so its later changes no longer drive this
                // view.
                if (_Collection != null)
                {
                    _Collection.CollectionChanged -= InputCollection_CollectionChanged;
                    _Collection.ViewPropertyChanged -= InputCollection_ViewPropertyChanged;
                }

                _Collection = value;

                if (value != null)
                {
                    value.CollectionChanged += InputCollection_CollectionChanged;
                    value.ViewPropertyChanged += InputCollection_ViewPropertyChanged;
                }

                // Setting null notifies too, so the rows go and the item count delegate reports 0.
                _Adapter.NotifyDataSetChanged();
            }
        }

        public virtual UIPadding ViewHolderPadding
        {
            get => _ViewHolderPadding;
        }

        public virtual int ViewHolderSpacingY
        {
            get => _ViewHolderSpacingY;
        }

        public UIInputRecyclerView(Android.Content.Context context) : base(context)
        {
            _Adapter = new UIRecyclerViewAdapter();
            _ViewHolderPadding = new UIPadding(AndroidUtilities.ToDp(25), 0, AndroidUtilities.ToDp(25), 0);
            _ViewHolderSpacingY = AndroidUtilities.ToDp(30);

            SetBackgroundColor(UITheme.Color.Form.Background);
            SetLayoutManager(new LinearLayoutManager(context));
            SetItemAnimator(new DefaultItemAnimator());
            AddItemDecoration(_ItemDecorator = new UIVerticalSpacingItemDecorator(_ViewHolderSpacingY));
            SetAdapter(_Adapter);
            SetItemViewCacheSize(20);
            FocusableInTouchMode = Focusable = MotionEventSplittingEnabled = false;
            HasFixedSize = true;
            InitEvent();
        }

        private void InitEvent()
        {
            _Adapter.ItemCountDelegate = (() =>
            {
                // A null collection reports zero rows.
                return _Collection?.Count ?? 0;
            });

            _Adapter.GetItemViewTypeDelegate = (p =>
            {
                // Mapping from type id back to a creator: the first item with type t builds the
                // holder. Items that share a type id must therefore produce holders that each of
                // them can bind.
                return _Collection[p].ItemTypeId;
            });

            _Adapter.OnCreateViewHolderDelegate = ((v, t) =>
            {
                return _Collection.First(x => x.ItemTypeId == t)
                                  .OnCreateViewHolder(v);
            });
            _Adapter.OnViewHolderBinding += Adapter_OnViewHolderBinding;
        }

        private void InputCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each single-range action maps to its matching adapter notification, while Reset and
            // any other action fall back to a full refresh.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                _Adapter.NotifyItemInserted(e.NewStartingIndex);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                _Adapter.NotifyItemRemoved(e.OldStartingIndex);
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                _Adapter.NotifyItemChanged(e.NewStartingIndex);
            }
            else if (e.Action == NotifyCollectionChangedAction.Move)
            {
                _Adapter.NotifyItemMoved(e.OldStartingIndex, e.NewStartingIndex);
            }
            else
            {
                _Adapter.NotifyDataSetChanged();
            }
        }

        private void InputCollection_ViewPropertyChanged(object sender, InputData data, int position, PropertyChangedEventArgs e)
        {
            // Returns null when the row is not laid out, for example because it is scrolled out of
            // view.
            var viewHolder = FindViewHolderForAdapterPosition(position);

            if (viewHolder != null)
            {
                _Collection[position].OnViewHolderBinding(viewHolder, e.PropertyName);
            }
            else
            {
                // Without a live holder, the row is rebound in full when it next appears.
                _Adapter.NotifyItemChanged(position);
            }
        }

        private void Adapter_OnViewHolderBinding(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
        {
            var holder = (InputData.UIInputViewHolder)view;
            // Padding is applied after binding, so a value set during the bind is overridden by
            // the list's padding.
            _Collection[position].OnViewHolderBinding(holder, null);
            holder.SetPadding(_ViewHolderPadding.Left, _ViewHolderPadding.Top, _ViewHolderPadding.Right, _ViewHolderPadding.Bottom);
        }

        public virtual void SetViewHolderPadding(int left, int top, int right, int bottom)
        {
            _ViewHolderPadding = new UIPadding(left, top, right, bottom);
            _Adapter.NotifyDataSetChanged();
        }

        public virtual void SetViewHolderSpacingY(int value)
        {
            // Keeps the field and the decorator's spacing equal. The refresh is needed because the
            // decorator's offsets are applied only when rows are laid out again.
            _ViewHolderSpacingY = _ItemDecorator.Spacing = value;
            _Adapter.NotifyDataSetChanged();
        }
    }
}
