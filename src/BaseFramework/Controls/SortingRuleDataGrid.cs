/*
 * DataGrid base class that keeps its sort state in a single SortingRule<TEnum> dependency
 * property. A header click becomes a new rule in OnSorting. Any change of the rule, and any
 * ItemsSource change, runs ApplySortingRule, which shows the rule's direction on the column whose
 * SortMemberPath names its Sort. It clears the direction on all other columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using BaseFramework.Diagnostics;

namespace BaseFramework.Controls
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public abstract class SortingRuleDataGrid<TEnum> : DataGrid
        where TEnum : struct, Enum
    {
        /// <summary>Stellt das <see cref="DependencyProperty">DependencyProperty</see> dar, das die aktuelle <see cref="SortingDirectionType">Sortierung</see> des <see cref="SortingRuleDataGrid{TEnum}" />-Steuerssteuerelements vorhält.</summary>
        public static readonly DependencyProperty SortingRuleProperty;

        /// <summary>Ruft die aktuelle <see cref="SortingDirectionType">Sortierung</see> des <see cref="SortingRuleDataGrid{TEnum}" />-Steuerelements ab oder legt sie fest.</summary>
        [Category("Behavior")]
        [Bindable(true)]
        public SortingRule<TEnum> SortingRule
        {
            get => (SortingRule<TEnum>)GetValue(SortingRuleProperty);
            set => SetValue(SortingRuleProperty, value);
        }

        public SortingRuleDataGrid()
            : base()
        {
        }

        static SortingRuleDataGrid()
        {
            // The default rule is default(TEnum) with Ascending.
            SortingRuleProperty = DependencyProperty.Register(nameof(SortingRule), typeof(SortingRule<TEnum>), typeof(SortingRuleDataGrid<TEnum>), new FrameworkPropertyMetadata(default(SortingRule<TEnum>), SortingRulePropertyChanged));
        }

        /// <summary>
        /// Enum.Parse throws if the path is not a TEnum member name.
        /// </summary>
        private static TEnum ToEnum(String sort)
            => (TEnum)Enum.Parse(typeof(TEnum), sort);
        /// <summary>
        /// A plain cast, valid because both enums use 0 for ascending and 1 for descending.
        /// </summary>
        private static ListSortDirection ToListSortDirection(SortingDirectionType direction)
            => (ListSortDirection)direction;

        private void ApplySortingRule()
        {
            foreach (DataGridColumn column in Columns)
            {
                // Columns whose SortMemberPath does not parse as a TEnum always lose their arrow;
                // directions are written only when they differ, to avoid needless change
                // notifications.
                if (Enum.TryParse(column.SortMemberPath, out TEnum sort) && Object.Equals(sort, SortingRule.Sort))
                {
                    if (!column.SortDirection.HasValue || column.SortDirection.Value != ToListSortDirection(SortingRule.Direction))
                    {
                        column.SortDirection = ToListSortDirection(SortingRule.Direction);
                    }
                }
                else
                {
                    if (column.SortDirection.HasValue)
                    {
                        column.SortDirection = default;
                    }
                }
            }
        }

        protected override void OnSorting(DataGridSortingEventArgs args)
        {
            // Toggles: an ascending column becomes descending; an unsorted or descending column
            // becomes ascending.
            SortingDirectionType direction = args.Column.SortDirection == ListSortDirection.Ascending ? SortingDirectionType.Descending : SortingDirectionType.Ascending;

            args.Column.SortDirection = ToListSortDirection(direction);
            // base.OnSorting is not called, so the grid does not apply its own sort to the items
            // view.
            args.Handled = true;
            // SetCurrentValue keeps any binding on SortingRule in place; the property change then
            // runs ApplySortingRule, which clears the arrows of the other columns.
            SetCurrentValue(SortingRuleProperty, new SortingRule<TEnum>(ToEnum(args.Column.SortMemberPath), direction));
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ApplySortingRule();
        }

        private static void SortingRulePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (obj is SortingRuleDataGrid<TEnum> control)
            {
                control.ApplySortingRule();
            }
        }

        String GetDebuggerDisplay()
            => DebuggerDisplayHelper.GetDebugName(this);
    }
}
