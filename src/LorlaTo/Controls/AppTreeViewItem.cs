/*
 * Tree item container that passes its indent step down to child containers, so each level's Indent
 * grows by that step.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Controls
{
    public class AppTreeViewItem : TreeViewItem
    {
        #region DependencyProperties
        public static readonly DependencyProperty ItemIndentProperty
            = DependencyProperty.Register(nameof(ItemIndent), typeof(double),
                typeof(AppTreeViewItem), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Accumulated indent of this container, set from its parent at creation; the code here
        /// only stores it.
        /// </summary>
        public static readonly DependencyProperty IndentProperty
            = DependencyProperty.Register(nameof(Indent), typeof(double),
                typeof(AppTreeViewItem), new FrameworkPropertyMetadata(0.0));
        public double ItemIndent
        {
            get => (double)GetValue(ItemIndentProperty);
            set => SetValue(ItemIndentProperty, value);
        }

        public double Indent
        {
            get => (double)GetValue(IndentProperty);
            set => SetValue(IndentProperty, value);
        }
        #endregion

        public AppTreeViewItem()
        {
        }

        static AppTreeViewItem()
        {
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(typeof(AppTreeViewItem));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AppTreeViewItem), metadata);
        }
        #region Methods

        /// <summary>
        /// Gets called when a container is needed for a child item. In this case we need to set indentation.
        /// </summary>
        /// <returns>Returns container item for the data item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Example: with ItemIndent 16, top-level items get 0, their children 16 and
            // grandchildren 32.
            return new AppTreeViewItem { ItemIndent = ItemIndent, Indent = Indent + ItemIndent };
        }
        #endregion
    }
}
