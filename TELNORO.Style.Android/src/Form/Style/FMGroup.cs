/*
 * FMGroup is a form item that holds child FMData items and shows them in a nested RecyclerView
 * inside a single row of the outer form list. The list members pass straight through to a private
 * FormCollection. That collection's events are raised again through the group's own Invoke
 * methods, and view changes get this group added to their context. When a row is bound, the group
 * gives UIFormGroupViewHolder its count, id, view-type, create and bind callbacks, and the
 * holder's adapter calls them, so the nested list reads its data directly from the group. The
 * holder stacks the children vertically when the row is narrower than the form view's
 * HorizontalMinWidth; otherwise it places them side by side and splits the width evenly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

using TELNORO.Common.Utilities;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;

using Android.Framework.Core;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;

using TELNORO.Style.Android.UIKit;

namespace TELNORO.Style.Android.Form.Style
{
  public class FMGroup : FMCollection<FMData>
  {
    /// <summary>
    /// Backing store for every list operation, so the group keeps no item list of its own.
    /// </summary>
    private FormCollection _FormCollection;

    /// <summary>
    /// Handlers are added to and removed from the inner collection rather than stored on the group.
    /// </summary>
    public override event NotifyCollectionChangedEventHandler CollectionChanged
    {
      add
      {
        _FormCollection.CollectionChanged += value;
      }
      remove
      {
        _FormCollection.CollectionChanged -= value;
      }
    }

    public override event NotifyCollectionChangedEventHandler FormCollectionChanged
    {
      add
      {
        _FormCollection.FormCollectionChanged += value;
      }
      remove
      {
        _FormCollection.FormCollectionChanged -= value;
      }
    }

    public override FMData this[int index]
    {
      get
      {
        return _FormCollection[index];
      }
      set
      {
        _FormCollection[index] = value;
      }
    }

    public override int Count
    {
      get
      {
        return _FormCollection.Count;
      }
    }

    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public override bool IsValidated
    {
      get
      {
        return _FormCollection.IsValidated;
      }
    }

    public override FormStyle FormStyle
    {
      get
      {
        return FormStyle.Grouping;
      }
    }

    /// <summary>
    /// The same holder type is reported for every group, together with ViewTypeId 1.
    /// </summary>
    private static readonly Type _ViewType = typeof(UIFormGroupViewHolder);

    protected internal override int ViewTypeId
    {
      get
      {
        return 1;
      }
    }

    protected internal override Type ViewType
    {
      get
      {
        return _ViewType;
      }
    }

    /// <summary>
    /// The inner collection is created before anything subscribes, because the event accessors
    /// above forward to it and would fail if it were null.
    /// </summary>
    public FMGroup()
    {
      _FormCollection = new FormCollection();

      _FormCollection.CollectionChanged += FormCollection_CollectionChanged;
      _FormCollection.ValueChanged += FormCollection_ValueChanged;
      _FormCollection.ValidateChanged += FormCollection_ValidateChanged;
      _FormCollection.ActionInvoked += FormCollection_ActionInvoked;
      _FormCollection.ViewChanged += FormCollection_ViewChanged;
      _FormCollection.INotifyPropertyChanged().PropertyChanged += FormCollection_PropertyChanged;
    }

    public override bool Validate()
    {
      return _FormCollection.Validate();
    }

    public override void Add(FMData item)
    {
      _FormCollection.Add(item);
    }

    public override void Clear()
    {
      _FormCollection.Clear();
    }

    public override bool Contains(FMData item)
    {
      return _FormCollection.Contains(item);
    }

    public override void CopyTo(FMData[] array, int array_index)
    {
      _FormCollection.CopyTo(array, array_index);
    }

    public override int IndexOf(FMData item)
    {
      return _FormCollection.IndexOf(item);
    }

    public override void Insert(int index, FMData item)
    {
      _FormCollection.Insert(index, item);
    }

    public override bool Remove(FMData item)
    {
      return _FormCollection.Remove(item);
    }

    public override void RemoveAt(int index)
    {
      _FormCollection.RemoveAt(index);
    }

    public override IEnumerator<FMData> GetEnumerator()
    {
      return _FormCollection.GetEnumerator();
    }

    /// <summary>
    /// view_type is not consulted: a group always creates a UIFormGroupViewHolder.
    /// </summary>
    protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
    {
      return new UIFormGroupViewHolder(view);
    }

    /// <summary>
    /// The delegates are set again on every bind because a recycled holder may have been showing a
    /// different group. UpdateLayout runs before NotifyDataSetChanged so that orientation, width
    /// and spacing are in place before the children rebind.
    /// </summary>
    protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormCollectionViewHolder view, Size size, UIPadding margin)
    {
      var uiview = (UIFormGroupViewHolder)view;

      uiview.ItemCountDelegate = ItemCountDelegate;

      uiview.GetItemIdDelegate = GetItemIdDelegate;

      uiview.GetItemViewTypeDelegate = GetItemViewTypeDelegate;

      uiview.OnCreateViewHolderDelegate = OnCreateViewHolderDelegate;

      uiview.OnViewHolderBindingDelegate = OnViewHolderBindingDelegate;

      uiview.UpdateLayout(form_view, size.Width, margin);

      uiview.NotifyDataSetChanged();
    }

    /// <summary>
    /// Returns true when this group is the target itself, so its whole row is rebound. Otherwise it
    /// takes the next item from the context, finds that item's position and rebinds that child in
    /// the nested list. It then returns true only when the target is an FMActionGroup.
    /// </summary>
    protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormCollectionViewHolder view, FormViewContext context)
    {
      if (context == this)
      {
        return true;
      }

      var item = context.Next();

      var index = IndexOf(item);

      // This is null when the child at that position has no attached holder, for example when it
      // is scrolled out of view. In that case the item is simply marked changed so that it binds
      // later.
      var uiitem = view[index];

      if (uiitem == null || (uiitem != null && item.ShouldReloadViewHolder(form_view, uiitem, context)))
      {
        view.NotifyItemChanged(index);
      }

      if (context.Target is FMActionGroup)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Each collection change becomes a ViewChanged with the action's name and its indices. Add,
    /// Remove and Replace pass one index; Move passes both, so a move from 2 to 0 sends {2, 0}. Any
    /// other action, including Reset, is reported as Reset with no indices.
    /// </summary>
    protected virtual void FormCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Add), new object[] { e.NewStartingIndex });

        return;
      }

      if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Remove), new object[] { e.OldStartingIndex });

        return;
      }

      if (e.Action == NotifyCollectionChangedAction.Replace)
      {
        InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Replace), new object[] { e.NewStartingIndex });

        return;
      }

      if (e.Action == NotifyCollectionChangedAction.Move)
      {
        InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Move), new object[] { e.OldStartingIndex, e.NewStartingIndex });

        return;
      }

      InvokeViewChanged(FormAction.System, nameof(NotifyCollectionChangedAction.Reset), new object[] { });
    }

    protected virtual void FormCollection_ValidateChanged(FormCollection collection, FMData data)
    {
      InvokeValidateChanged(data);
    }

    protected virtual void FormCollection_ValueChanged(FormCollection collection, FormValueContext context)
    {
      InvokeValueChanged(context);
    }

    protected virtual void FormCollection_ActionInvoked(FormCollection collection, FormActionContext context)
    {
      InvokeAction(context);
    }

    /// <summary>
    /// The group adds itself to the context so that outer levels can later walk back down through
    /// ShouldReloadViewHolder to the changed child.
    /// </summary>
    protected virtual void FormCollection_ViewChanged(FormViewContext context)
    {
      InvokeViewChanged(context.Add(this));
    }

    private void FormCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // A null property name is passed on as an empty string.
      OnViewPropertyChanged(e.PropertyName ?? "");
    }

    private int ItemCountDelegate()
    {
      return Count;
    }

    /// <summary>
    /// FixedId serves as the stable id, which the nested adapter expects because HasStableIds is
    /// turned on.
    /// </summary>
    private long GetItemIdDelegate(int position)
    {
      return _FormCollection[position].FixedId;
    }

    private int GetItemViewTypeDelegate(int position)
    {
      return _FormCollection[position].ViewTypeId;
    }

    /// <summary>
    /// The first child whose ViewTypeId matches creates the holder. First throws when no child has
    /// that id.
    /// </summary>
    private RecyclerView.ViewHolder OnCreateViewHolderDelegate(RecyclerView view, int view_type)
    {
      return _FormCollection.First(x => x.ViewTypeId == view_type).OnCreateViewHolder(view, view_type);
    }

    /// <summary>
    /// Each child is bound with zero padding and a width of ChildWidth, with a height of 0 passed
    /// in the Size. Its layout height is then taken from its measured height.
    /// </summary>
    private void OnViewHolderBindingDelegate(UIFormGroupViewHolder parent_view, UIFormDataViewHolder view, int position)
    {
      var child_width = parent_view.ChildWidth;

      view.SetPadding(UIPadding.Empty);

      _FormCollection[position].OnBindViewHolder(parent_view.FormView, parent_view.ParentView, view, new Size(child_width, 0), UIPadding.Empty);

      view.ItemView.LayoutParameters.Width = child_width;

      view.ItemView.LayoutParameters.Height = view.Measure().Height;
    }

    public class UIFormGroupViewHolder : UIFormCollectionViewHolder
    {
      private RecyclerView _FormRV;

      private LinearLayoutManager _FormLayout;

      private UIRecyclerViewAdapter _FormAdapter;

      private UIVerticalSpacingItemDecorator _FormVerticalDecorator;

      private UIHorizontalSpacingItemDecorator _FormHorizontalDecorator;

      /// <summary>
      /// Returns null for a position that has no holder attached in the nested list.
      /// </summary>
      public override UIFormDataViewHolder this[int index]
      {
        get
        {
          return (UIFormDataViewHolder)_FormRV.FindViewHolderForAdapterPosition(index);
        }
      }

      public ViewGroup ParentView
      {
        get
        {
          return _FormRV;
        }
      }

      /// <summary>
      /// Set by UpdateLayout; children are bound against this form view.
      /// </summary>
      public UIFormRecyclerView FormView
      {
        get;
        protected set;
      }

      public override int Count
      {
        get
        {
          return ItemCountDelegate();
        }
      }

      public virtual int Width
      {
        get;
        protected set;
      }

      public virtual bool IsVertical
      {
        get
        {
          return _FormLayout.Orientation == LinearLayoutManager.Vertical;
        }
      }

      public virtual int Spacing
      {
        get
        {
          if (!IsVertical)
          {
            return _FormHorizontalDecorator.Spacing;
          }
          else
          {
            return _FormVerticalDecorator.Spacing;
          }
        }
      }

      /// <summary>
      /// In horizontal mode the spacing gaps are subtracted and the rest is divided evenly. For
      /// example, Width 1000, Spacing 20 and Count 3 give (1000 - 40) / 3 = 320. This needs Count
      /// &gt; 0, which ShouldReloadViewHolderFromSizeChanged checks before reading it.
      /// </summary>
      public virtual int ChildWidth
      {
        get
        {
          if (!IsVertical)
          {
            return (Width - (Spacing * (Count - 1))) / Count;
          }
          else
          {
            return Width;
          }
        }
      }

      public virtual UIRecyclerViewAdapterItemCountDelegate ItemCountDelegate
      {
        get;
        set;
      }

      public virtual UIRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate
      {
        get;
        set;
      }

      public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate
      {
        get;
        set;
      }

      public virtual Func<RecyclerView, int, RecyclerView.ViewHolder> OnCreateViewHolderDelegate
      {
        get;
        set;
      }

      public virtual Action<UIFormGroupViewHolder, UIFormDataViewHolder, int> OnViewHolderBindingDelegate
      {
        get;
        set;
      }

      /// <summary>
      /// _FormRV must already exist here, which relies on the base constructor having run
      /// InitLayout. The nested list shares the outer list's recycled view pool, so child holders
      /// can be reused across both lists.
      /// </summary>
      public UIFormGroupViewHolder(RecyclerView view) : base(view)
      {
        _FormRV.SetRecycledViewPool(view.GetRecycledViewPool());
      }

      protected override void InitLayout(Context context, ConstraintLayout view)
      {
        _FormRV = new RecyclerView(context);

        _FormLayout = new LinearLayoutManager(context);

        _FormAdapter = new UIRecyclerViewAdapter();

        _FormVerticalDecorator = new UIVerticalSpacingItemDecorator(0);

        _FormHorizontalDecorator = new UIHorizontalSpacingItemDecorator(0);

        view.SetWidthMatchParentHeightWrapContent();

        view.SetBackgroundColor(Color.Transparent);

        // Stable ids match GetItemIdDelegate, which returns each child's FixedId.
        _FormAdapter.HasStableIds = true;

        _FormRV.SetLayoutManager(_FormLayout);

        _FormRV.SetItemAnimator(new DefaultItemAnimator());

        _FormRV.SetAdapter(_FormAdapter);

        _FormRV.SetItemViewCacheSize(20);

        _FormRV.VerticalScrollBarEnabled = _FormRV.HorizontalScrollBarEnabled = false;

        _FormRV.Focusable = _FormRV.FocusableInTouchMode = _FormRV.MotionEventSplittingEnabled = false;

        _FormRV.HasFixedSize = true;

        view.AddView(_FormRV);
      }

      protected override void InitConstraint()
      {
        // A fixed id is given so that the constraint helpers can attach the nested list to the
        // row's edges.
        _FormRV.Id = 101;

        _FormRV.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);
      }

      protected override void InitEvent()
      {
        // The lambdas read the delegate properties on every call, so delegates set later by
        // FMGroup.OnBindViewHolder take effect without being registered again.
        _FormAdapter.ItemCountDelegate = (() => ItemCountDelegate());

        _FormAdapter.GetItemIdDelegate = (position => GetItemIdDelegate(position));

        _FormAdapter.GetItemViewTypeDelegate = (position => GetItemViewTypeDelegate(position));

        // The parent passed in by the adapter is ignored; holders are always created against the
        // nested list.
        _FormAdapter.OnCreateViewHolderDelegate = ((vg, type) => OnCreateViewHolderDelegate(_FormRV, type));

        _FormAdapter.OnViewHolderBinding += FormAdapter_OnViewHolderBinding;
      }

      private void FormAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
      {
        var uiview = (UIFormDataViewHolder)view;

        OnViewHolderBindingDelegate(this, uiview, position);
      }

      /// <summary>
      /// Every notify also requests a layout so the row can resize to its changed content.
      /// </summary>
      public override void NotifyItemInserted(int position)
      {
        _FormAdapter.NotifyItemInserted(position);

        _FormLayout.RequestLayout();
      }

      public override void NotifyItemRemoved(int position)
      {
        _FormAdapter.NotifyItemRemoved(position);

        _FormLayout.RequestLayout();
      }

      public override void NotifyItemChanged(int position)
      {
        _FormAdapter.NotifyItemChanged(position);

        _FormLayout.RequestLayout();
      }

      public override void NotifyItemMoved(int from_position, int to_position)
      {
        _FormAdapter.NotifyItemMoved(from_position, to_position);

        _FormLayout.RequestLayout();
      }

      public override void NotifyDataSetChanged()
      {
        _FormAdapter.NotifyDataSetChanged();

        _FormLayout.RequestLayout();
      }

      /// <summary>
      /// Positions that have no attached holder are yielded as null.
      /// </summary>
      public override IEnumerator<UIFormDataViewHolder> GetEnumerator()
      {
        var count = Count;

        for (var i = 0; i < count; i++)
        {
          yield return this[i];
        }
      }

      /// <summary>
      /// The margins are removed from the width first: width 600 with 16 on each side gives Width
      /// 568, and that value is compared with HorizontalMinWidth to choose the orientation. All
      /// current decorations are removed (always at index 0, because the list shifts down), then
      /// the single decorator matching the orientation is added, so repeated calls never stack
      /// spacing.
      /// </summary>
      public virtual void UpdateLayout(UIFormRecyclerView view, int width, UIPadding margin)
      {
        FormView = view;

        Width = width - margin.Left - margin.Right;

        var vertical = Width < view.HorizontalMinWidth;

        var decorator_count = _FormRV.ItemDecorationCount;

        _FormVerticalDecorator.Spacing = view.ItemSpacingY;

        _FormHorizontalDecorator.Spacing = view.ItemSpacingX;

        for (var i = 0; i < decorator_count; i++)
        {
          _FormRV.RemoveItemDecorationAt(0);
        }

        _FormRV.AddItemDecoration(vertical ? _FormVerticalDecorator : _FormHorizontalDecorator);

        _FormLayout.Orientation = vertical ? LinearLayoutManager.Vertical : LinearLayoutManager.Horizontal;
      }

      /// <summary>
      /// The layout is recomputed for the new width, and every attached child is asked to resize to
      /// the new ChildWidth. A child is rebound only when it asks for that; positions without an
      /// attached holder are marked changed so they pick up the new width when bound. The method
      /// returns false because the group row itself is adjusted here rather than reloaded.
      /// </summary>
      protected internal override bool ShouldReloadViewHolderFromSizeChanged(UIFormRecyclerView form_view, ViewGroup parent_view, Size size, Size old_size, UIPadding margin)
      {
        UpdateLayout(form_view, size.Width, margin);

        var count = Count;

        var child_width = count > 0 ? ChildWidth : 0;

        for (var i = 0; i < count; i++)
        {
          var uiview = this[i];

          if (uiview != null)
          {
            uiview.SetPadding(UIPadding.Empty);

            // The nested list's current size is passed as each child's old size.
            if (uiview.ShouldReloadViewHolderFromSizeChanged(form_view, ParentView, new Size(child_width, 0), new Size(ParentView.Width, ParentView.Height), UIPadding.Empty))
            {
              _FormAdapter.NotifyItemChanged(i);
            }

            uiview.ItemView.LayoutParameters.Width = child_width;

            uiview.ItemView.LayoutParameters.Height = uiview.Measure().Height;
          }
          else
          {
            _FormAdapter.NotifyItemChanged(i);
          }
        }

        return false;
      }
    }
  }
}
