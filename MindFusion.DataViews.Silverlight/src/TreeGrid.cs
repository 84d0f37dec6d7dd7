/*
 * Displays items in a grid where each item gets a TreeNode container. PrepareContainer chooses
 * between two layouts. An item whose runtime type equals DataType is shown as a GridRow header
 * with data columns. Any other item is shown through its parent's item template. In both layouts,
 * child items come from the HierarchicalDataTemplate's ItemsSource binding. Setting DataType calls
 * RefreshAutoColumns, and GenerateColumns rebuilds the columns from DataType's public properties.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Reflection;
using MindFusion.DataViews;

namespace MindFusion.DataViews.Silverlight
{
    public class TreeGrid : DataGrid
    {
        public TreeGrid()
        {
            // Selects this type's default style so its template is looked up instead of the base
            // grid's.
            DefaultStyleKey = ThisType;
        }

        static readonly Type ThisType = typeof(TreeGrid);
        public static readonly DependencyProperty DataTypeProperty =
            DependencyProperty.Register("DataType", typeof(Type), ThisType,
            new PropertyMetadata(new PropertyChangedCallback(OnDataTypeChanged)));

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        internal override void GenerateColumns()
        {
            // With no DataType the existing columns are left untouched.
            if (DataType != null)
            {
                // Clearing first keeps a regeneration from duplicating columns.
                Columns.Clear();

                // Each public property may yield one column, and properties for which CreateColumn
                // returns null are skipped.
                foreach (PropertyInfo p in DataType.GetProperties())
                {
                    GridColumn col = CreateColumn(p);
                    if (col != null)
                        Columns.Add(col);
                }
            }
        }

        internal override bool HasDataType()
        {
            return DataType != null;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already TreeNode instances are displayed directly instead of being
            // wrapped.
            return (item is TreeNode);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return CreateTreeNode();
        }

        internal DependencyObject CreateTreeNode()
        {
            // Counts created nodes; the count is not decreased anywhere in this class.
            ++totalNodes;
            return new TreeNode();
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            ReleaseContainer(element);
        }

        internal void ReleaseContainer(DependencyObject element)
        {
        }

        /// <summary>
        /// The parent supplies the item template and container generator, and the grid passes
        /// itself for top-level items.
        /// </summary>
        internal void PrepareContainer(DependencyObject element, object item, 
            ItemsControl parent)
        {
            TreeNode node = (TreeNode)element;

            // Exact type equality, so an item of a subclass of DataType takes the else branch.
            if (item.GetType().Equals(DataType))
            {
                GridRow row = CreateRowContainer();
                row.TreeNode = node;
                // Two-way, so expanding or collapsing either the row or the node keeps the other
                // in step.
                row.SetBinding(GridRow.IsExpandedProperty, 
                    new Binding("IsExpanded") { Source = node, Mode = BindingMode.TwoWay });
                PrepareRowContainer(row, item, parent);
                // Position among the parent's containers, i.e. among siblings rather than across
                // the whole tree.
                row.Index = parent.ItemContainerGenerator.IndexFromContainer(element);
                TreeNode.SetIndent(row, node.Indent);

                node.ParentGrid = this;
                node.Header = row;
                node.ItemTemplate = parent.ItemTemplate;
                // Only data-type rows set CanExpand here; the other branch leaves it unchanged.
                node.CanExpand = false;

                HierarchicalDataTemplate hdt = parent.ItemTemplate as HierarchicalDataTemplate;
                if (hdt != null)
                {
                    if (hdt.ItemsSource != null)
                    {
                        BindingExpressionBase be = node.SetBinding(TreeNode.ItemsSourceProperty, hdt.ItemsSource);
                    }
                }
            }
            else
            {
                node.ParentGrid = this;
                node.HeaderTemplate = parent.ItemTemplate;
                
                HierarchicalDataTemplate hdt = parent.ItemTemplate as HierarchicalDataTemplate;
                if (hdt != null)
                {
                    // The item itself becomes the header, rendered through HeaderTemplate.
                    node.Header = item;
                    node.DataContext = item;
                   
                    // Children come from the template's ItemsSource binding, if it has one, evaluated
                    // against the item set as DataContext just above.
                    if (hdt.ItemsSource != null)
                        node.SetBinding(TreeNode.ItemsSourceProperty, hdt.ItemsSource);
                    // Grandchildren use the template's own ItemTemplate rather than the parent's.
                    node.ItemTemplate = hdt.ItemTemplate;
                }
            }
        }

        protected virtual GridRow CreateRowContainer()
        {
            return new GridRow();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            PrepareContainer(element, item, this);
        }

        public Type DataType
        {
            get { return (Type)GetValue(DataTypeProperty); }
            set { SetValue(DataTypeProperty, value); }
        }

        /// <summary>
        /// Runs on every DataType change, so columns follow the new type.
        /// </summary>
        private static void OnDataTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TreeGrid treeGrid = (TreeGrid)d;
            treeGrid.RefreshAutoColumns();
        }

        int totalNodes = 0;
        Queue<DependencyObject> recycledNodes = new Queue<DependencyObject>();
    }
}
