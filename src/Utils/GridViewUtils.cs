/*
 * Gives grid views an extension method that forces every column to be auto-sized and then
 * re-measures it against its current content.
 */
using IXSALIA.Library.Utils.Common;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IXSALIA.TMWeb.ConfigurationTool.PcSoftware.Utils
{
    public static class GridViewUtils
    {
        public static void ResizeColumnsToAutoWidth(this GridView gridView)
        {
            CheckUtils.EnsureNotNull(gridView);
            foreach (GridViewColumn column in gridView.Columns)
            {
                    // Auto columns first get a fixed copy of their ActualWidth, so the following
                    // NaN counts as a change. Every column, fixed ones included, ends up with
                    // Width NaN and therefore becomes auto-sized.
                    if (Double.IsNaN(column.Width))
                    {
                        column.Width = column.ActualWidth;
                    }
                    column.Width = double.NaN;
            }
        }
    }
}
