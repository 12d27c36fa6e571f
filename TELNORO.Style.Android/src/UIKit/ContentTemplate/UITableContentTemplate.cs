using Android.Content;
using Android.Framework.Core.UIKit;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System;

namespace TELNORO.Style.Android.UIKit.ContentTemplate
{
    /// <summary>
    /// A grouped table: sections with an optional title header, and rows whose look follows
    /// UITableViewStyle (subtitle, textbox, button, toggle). The target answers the counts, titles
    /// and styles and fills each row in OnViewHolderBinding.
    /// </summary>
    public class UITableContentTemplate : UIContentTemplate<UITableContentTemplate.ITarget>
    {
        /// <summary>
        /// The view type of section headers; row view types are their UITableViewStyle values, which
        /// UITableInputViewHolder.TableViewStyle reads back.
        /// </summary>
        public const int SectionHeaderViewType = -1;

        private UIRecyclerView _TableView;
        private UISectionRecyclerViewAdapter _TableAdapter;

        public UIRecyclerView TableView => _TableView;

        public UITableContentTemplate(Context context, ITarget target) : base(context, target)
        {
            _TableView = new UIRecyclerView(context);
            _TableAdapter = new UISectionRecyclerViewAdapter();

            _TableView.SetBackgroundColor(UITheme.Color.Table.Background);
            _TableView.SetLayoutManager(new LinearLayoutManager(context));
            _TableView.SetItemAnimator(new DefaultItemAnimator());

            _TableAdapter.GetSectionCountDelegate = () => Target.NumberOfSections();
            _TableAdapter.HasHeaderDelegate = s => Target.HasSectionHeader(s);
            _TableAdapter.GetItemCountDelegate = s => Target.RowsInSection(s);
            _TableAdapter.GetSectionViewTypeDelegate = s => SectionHeaderViewType;
            _TableAdapter.GetItemViewTypeDelegate = (s, p) => (int)Target.StyleForRow(s, p);
            _TableAdapter.OnCreateViewHolderDelegate = TableAdapter_OnCreateViewHolder;
            _TableAdapter.OnSectionViewHolderBinding += TableAdapter_OnSectionViewHolderBinding;
            _TableAdapter.OnViewHolderBinding += TableAdapter_OnViewHolderBinding;
            _TableView.SetAdapter(_TableAdapter);

            View = _TableView;

            // The sections are read once here; a target whose rows change later calls
            // NotifyDataSetChanged.
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Reads the sections and rows from the target again and rebinds every row.
        /// </summary>
        public virtual void NotifyDataSetChanged()
        {
            _TableAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Rebinds the entry at the table's position, headers counted.
        /// </summary>
        public virtual void NotifyItemChanged(int position)
        {
            _TableAdapter.NotifyItemChanged(position);
        }

        /// <summary>
        /// Rebinds the row at the position of the section.
        /// </summary>
        public virtual void NotifyItemChanged(int section, int position)
        {
            _TableAdapter.NotifyItemChanged(section, position);
        }

        private RecyclerView.ViewHolder TableAdapter_OnCreateViewHolder(ViewGroup view, int view_type)
        {
            if (view_type == SectionHeaderViewType)
                return new UITableHeaderViewHolder(Context);

            switch ((UITableViewStyle)view_type)
            {
                case UITableViewStyle.Subtitle:
                    return new UITableHeaderViewHolder.UITableInputViewHolder.UISubtitleButtonViewHolder(Context);
                case UITableViewStyle.Textbox:
                    return new UITableHeaderViewHolder.UITableInputViewHolder.UITextboxViewHolder(Context);
                case UITableViewStyle.Button:
                    return new UITableHeaderViewHolder.UITableInputViewHolder.UIButtonViewHolder(Context);
                case UITableViewStyle.Toggle:
                    return new UITableHeaderViewHolder.UITableInputViewHolder.UIToggleViewHolder(Context);
                default:
                    throw new NotSupportedException($"No table row for the style {view_type}.");
            }
        }

        private void TableAdapter_OnSectionViewHolderBinding(RecyclerView.ViewHolder view, int section)
        {
            ((UITableHeaderViewHolder)view).Text = Target.TitleForHeader(section);
        }

        private void TableAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int section, int position)
        {
            var holder = (UITableHeaderViewHolder.UITableInputViewHolder)view;
            // Every row draws its top separator; only the section's last row also draws the bottom
            // one, so the rows of a section sit between two lines.
            holder.IsLastItem = position == Target.RowsInSection(section) - 1;
            Target.OnViewHolderBinding(holder, section, position);
        }

        /// <summary>
        /// What the table asks its screen: sections, their headers and rows, and each row's style
        /// and content.
        /// </summary>
        public interface ITarget : IUIContentTemplateTarget
        {
            int NumberOfSections();

            bool HasSectionHeader(int section);

            string TitleForHeader(int section);

            int RowsInSection(int section);

            UITableViewStyle StyleForRow(int section, int position);

            void OnViewHolderBinding(UITableHeaderViewHolder.UITableInputViewHolder view, int section, int position);
        }
    }
}
