/*
 * Keeps a list view's auto-width grid columns fitted to their content. Once attached, the
 * behaviour listens to the list view's Items collection. On every change it re-measures each
 * column whose Width is NaN. OnAttached and OnDetaching add and remove the handler on the same
 * Items collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Linq;
using System.Collections.Specialized;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils.Blend
{
    public class GridViewColumnResizeBehaviour : Behavior<ListView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            ListView view = AssociatedObject;
            if (view != null)
            {
                AddHandler(view.Items);
            }
        }

        private void AddHandler(INotifyCollectionChanged sourceCollection)
        {
            sourceCollection.CollectionChanged += OnListViewItemsCollectionChanged;
        }

        private void RemoveHandler(INotifyCollectionChanged sourceCollection)
        {
            sourceCollection.CollectionChanged -= OnListViewItemsCollectionChanged;
        }

        private void OnListViewItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            ListView associatedObject = AssociatedObject;
            if (associatedObject != null)
            {
                var gridView = associatedObject.View as GridView;
                if (gridView != null)
                {
                    // Only auto-sized columns (Width NaN) are touched; fixed-width columns keep
                    // their width. Assigning ActualWidth and then NaN again makes WPF size the
                    // column to its content anew. For example, a column showing 80 gets 80, then
                    // NaN, and widens if a longer item arrived.
                    var gridViewColumns = gridView.Columns.Where(column => Double.IsNaN(column.Width));
                    foreach (GridViewColumn gridViewColumn in gridViewColumns)
                    {
                        gridViewColumn.Width = gridViewColumn.ActualWidth;
                        gridViewColumn.Width = Double.NaN;
                    }
                }
            }
        }

        protected override void OnDetaching()
        {
            ListView view = AssociatedObject;
            if (view != null)
            {
                // Runs before base.OnDetaching, while AssociatedObject still points at the list
                // view whose Items got the handler.
                RemoveHandler(view.Items);
            }
            base.OnDetaching();
        }
    }
}
