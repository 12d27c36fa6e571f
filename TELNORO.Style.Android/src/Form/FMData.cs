/*
 * Base type for one form entry. It carries identity (Id, Tag, FixedId), enablement and validation
 * state, and it knows how to create and bind its RecyclerView view holder. Changes are announced
 * through four events (value, validation, action and view), each raised by protected Invoke
 * helpers that build the matching context object with this instance as the source. A containing
 * FormCollection subscribes to these events on insert and relays them upward, including the
 * protected internal ViewChanged.
 */
using System;
using System.ComponentModel;

using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;

using AndroidX.RecyclerView.Widget;

using TELNORO.Style.Android.UIKit;

namespace TELNORO.Style.Android.Form
{
    public abstract class FMData
        : IFormValidator
    {
        public virtual string Id { set; get; } = null;
        public virtual int Tag { set; get; } = 0;
        /// <summary>
        /// Random per instance: it is taken from a fresh Guid's hash at construction and never
        /// changes. Unlike Id and Tag it cannot be set, and two instances are not guaranteed
        /// distinct values.
        /// </summary>
        public int FixedId { get; } = Guid.NewGuid().GetHashCode();

        public abstract FormStyle FormStyle { get; }
        /// <summary>
        /// The base reports valid and ignores writes; subclasses that validate override both
        /// accessors.
        /// </summary>
        public virtual bool IsValidated { get => true; protected set { } }

        public virtual bool Enabled
        {
            get => _Enabled;
            // The value is stored before the view event is raised, so handlers read the new state.
            // The event fires on every set, even when the value is unchanged, and carries the bool
            // as a one-element array.
            set => InvokeViewChanged(FormAction.Input, nameof(Enabled), _Enabled = value);
        }
        private bool _Enabled = true;

        protected internal abstract int ViewTypeId { get; }
        protected internal abstract Type ViewType { get; }

        protected internal abstract UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type);

        protected internal abstract void OnBindViewHolder(UIFormRecyclerView form_view, global::Android.Views.ViewGroup parent_view, UIFormDataViewHolder view, global::Android.Util.Size size, UIPadding margin);

        protected internal abstract bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context);

        public virtual bool Validate() => true;

        public event FormValidateChangedEventHandler ValidateChanged;
        protected void InvokeValidateChanged(FMData data) => ValidateChanged?.Invoke(data);
        protected virtual void InvokeValidateChanged() => InvokeValidateChanged(this);


        public event FormValueChangedEventHandler ValueChanged;
        protected void InvokeValueChanged(FormValueContext context) => ValueChanged?.Invoke(context);
        protected virtual void InvokeValueChanged(FMData data, FormAction action, string name, object value) => InvokeValueChanged(new FormValueContext(data, action, name, value));
        protected virtual void InvokeValueChanged(FormAction context, string name, object value) => InvokeValueChanged(new FormValueContext(this, context, name, value));


        public event FormActionInvokedEventHandler ActionInvoked;
        protected void InvokeAction(FormActionContext context) => ActionInvoked?.Invoke(context);
        protected virtual void InvokeAction(FMData data, FormAction action, string name, params object[] parameter) => InvokeAction(new FormActionContext(data, action, name, parameter));
        protected virtual void InvokeAction(FormAction action, string name, params object[] parameter) => InvokeAction(new FormActionContext(this, action, name, parameter));


        protected internal event FormViewChangedEventHandler ViewChanged;
        protected void InvokeViewChanged(FormViewContext context) => ViewChanged?.Invoke(context);
        protected virtual void InvokeViewChanged(FormAction action, string name, params object[] value) => InvokeViewChanged(new FormViewContext(this, action, name, value));
        protected virtual void InvokeAllChanged(FormAction action, string name, object value)
        {
            // A null value gives the view context a null array rather than an array holding null.
            // The view event is raised before the value event.
            InvokeViewChanged(new FormViewContext(this, action, name, (value == null) ? null : new object[] { value }));
            InvokeValueChanged(new FormValueContext(this, action, name, value));
        }

        public event PropertyChangeEventHandler ViewPropertyChanged;
        protected virtual void OnViewPropertyChanged(string property_name) => ViewPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));

        public abstract class UIFormDataViewHolder
            : UIBaseRecyclerViewHolder
        {
            public UIFormDataViewHolder(global::Android.Content.Context context)
                : base(context)
            {
                // Width -1 and the default Measure height of -2 are Android's MATCH_PARENT and
                // WRAP_CONTENT. Measure is virtual and runs inside this base constructor, so an
                // override executes before the derived constructor body.
                ItemView.LayoutParameters = new global::Android.Views.ViewGroup.LayoutParams(-1, Measure().Height);
            }

            /// <summary>
            /// Defaults to false, so a size change alone never forces a reload unless a holder
            /// overrides this.
            /// </summary>
            protected internal virtual bool ShouldReloadViewHolderFromSizeChanged(UIFormRecyclerView form_view, global::Android.Views.ViewGroup parent_view, global::Android.Util.Size size, global::Android.Util.Size old_size, UIPadding margin) => false;

            public virtual void SetPadding(UIPadding padding) => ItemView.SetPadding(padding);
            public virtual global::Android.Util.Size Measure() => new global::Android.Util.Size(-1, -2);
        }
    }
}
