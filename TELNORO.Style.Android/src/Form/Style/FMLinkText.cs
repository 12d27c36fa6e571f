/*
 * A form row holding a single themed link button captioned "Open Audit Trail". A button click
 * travels from the holder's Click handler to LinkButtonClickedHandler, which OnBindViewHolder sets
 * to raise a value change named "LinkButtonClicked" carrying the adapter position. The public
 * _Collection_ methods forward a collection's view, property and value events through this item's
 * own invokers. Enabled is mirrored onto the button at bind time and again whenever a view change
 * named "Enabled" arrives.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Hardware.Camera2;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO;
using TELNORO.Common.Utilities;
using Java.Nio;
using Newtonsoft.Json.Linq;
using Plugin.DeviceInfo;

using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMLinkText : FMData
    {
        private static readonly Type _ViewType = typeof(UIFormLinkButtonViewHolder);

        protected internal override Type ViewType => FMLinkText._ViewType;

        public override FormStyle FormStyle => FormStyle.Functional;

        /// <summary>
        /// Type id of this row, while 61 is what the holder's item-type delegate returns.
        /// </summary>
        protected internal override int ViewTypeId => 60;

        public FMLinkText()
        {

        }

        /// <summary>
        /// Ignores view_type and always builds a link-button holder from the RecyclerView's
        /// context.
        /// </summary>
        protected internal override FMData.UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UIFormLinkButtonViewHolder(view.Context);
        }

        /// <summary>
        /// All three delegates are reassigned on every bind, so a recycled holder raises events for
        /// the FMLinkText it was bound to last.
        /// </summary>
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, FMData.UIFormDataViewHolder view, Size size, UIPadding margin)
        {

            UIFormLinkButtonViewHolder t_view = (UIFormLinkButtonViewHolder)view;

            t_view.LinkButtonClickedHandler = (int o)=>
            {
                // The handler receives the holder's AdapterPosition, which goes out as the value
                // of a FormAction.Input change named "LinkButtonClicked".
                this.InvokeValueChanged(FormAction.Input, "LinkButtonClicked", o);
            };

            // Returns 61 for every position.
            t_view.GetItemViewTypeDelegate = (int p) => 
            {
                return 61;
            };

            t_view.OnViewHolderBindingDelegate = UIInputGroupViewHolder_OnViewHolderBindingDelegate;

            t_view.Enabled = this.Enabled;

        }

        /// <summary>
        /// Handles the "Enabled" context in place by copying Enabled onto the button. It returns
        /// false for every context, so the holder is never rebuilt.
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, FMData.UIFormDataViewHolder view, FormViewContext context)
        {
            UIFormLinkButtonViewHolder t_view = (UIFormLinkButtonViewHolder)view;

            if (context == "Enabled")
            {
                t_view.Enabled = this.Enabled;
            }
            return false;
        }

        #region View Holder Item Layout Delegate

        /// <summary>
        /// Clears all padding on the bound holder; the cast assumes the holder is a
        /// UIFormDataViewHolder.
        /// </summary>
        private void UIInputGroupViewHolder_OnViewHolderBindingDelegate(RecyclerView.ViewHolder view, int position)
        {
            FMData.UIFormDataViewHolder t_group_view = (FMData.UIFormDataViewHolder)view;
            t_group_view.SetPadding(new UIPadding(0, 0, 0, 0));
        }




        #endregion

        /*================================================================================================*/
        #region UIFormViewEventHandler
        public void _Collection_ViewChanged(FormViewContext context)
        {
            this.InvokeViewChanged(context);
        }

        /// <summary>
        /// A null PropertyName is replaced by an empty string, so OnViewPropertyChanged always
        /// receives a non-null name.
        /// </summary>
        public void _Collection_OnViewPropertyChanges(FMData item, PropertyChangedEventArgs e)
        {
            this.OnViewPropertyChanged(e.PropertyName ?? "");
        }

        /// <summary>
        /// The collection argument is dropped; only the context is raised again from this item.
        /// </summary>
        public void _Collection_ValueChanged(FormCollection collection, FormValueContext context)
        {
            this.InvokeValueChanged(context);
        }

        #endregion


        /*================================================================================================*/
        #region Action Event

        public virtual void AddItem()
        {
            // Raises only a view change with the name "FMActionFilterGroup"; no item is created
            // here.
            this.InvokeViewChanged(FormAction.Input, "FMActionFilterGroup");

        }

        #endregion

        //==============================================================================================
        //  UIFormView
        //==============================================================================================
        #region UIFormLinkButtonViewHolder

        public class UIFormLinkButtonViewHolder : UIFormDataViewHolder
        {
            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);
            public static readonly int ItemSpacingY = AndroidUtilities.ToDp(10);
            public static readonly int ChildSpacingY = AndroidUtilities.ToDp(10);


            //==============================================================================================
            //  Components
            //==============================================================================================
            #region Components

            private ConstraintLayout _ContentContainer;

            private UITextButton _LinkButtons;



            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }

            public virtual UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }

            public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }

            public virtual Action<int> LinkButtonClickedHandler { get; set; }

            /// <summary>
            /// Enabled lives entirely on the button; the container has no enabled state of its own.
            /// </summary>
            public override bool Enabled { get => _LinkButtons.Enabled; set => _LinkButtons.Enabled = value; }

            #endregion

            public UIFormLinkButtonViewHolder(Context context) : base(context)
            {

            }

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                // The content container fills its parent and paints the theme background behind
                // the button.
                _ContentContainer = new ConstraintLayout(view.Context);
                _ContentContainer.SetMatchParent();
                _ContentContainer.SetBackgroundColor(UITheme.Color.Content.Background);

                _LinkButtons = UIThemeButton.ThemeLinkButton(context, "Open Audit Trail");

                _ContentContainer.AddView(_LinkButtons);

                view.AddView(_ContentContainer);
            }

            protected override void InitConstraint()
            {
                _ContentContainer.Id = 101;
                _LinkButtons.Id = 105;

                // Button is pinned to the top-right of the content container and wraps its height.
                _LinkButtons.SetHeightWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ContentContainer).RightToRight(_ContentContainer);
            }

            protected override void InitEvent()
            {
                _LinkButtons.Click += (s, e) =>
                {
                    // AdapterPosition is NoPosition while the holder is not bound to an adapter
                    // item, and such clicks are dropped. The null-conditional call also ignores
                    // clicks before the first bind sets a handler.
                    if (this.AdapterPosition != RecyclerView.NoPosition)
                    {
                        LinkButtonClickedHandler?.Invoke(this.AdapterPosition);
                    }
                };

            }

        }

        #endregion

    }
}
