namespace NetSimControlLibrary
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// Class for extensions to Data Grids visual tree.
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// Returns the selected row of the data grid.
        /// </summary>
        /// <param name="grid">The grid being used.</param>
        /// <returns>A DataGridRow value.</returns>
        public static DataGridRow GetSelectedRow(this DataGrid grid)
        {
            // ContainerFromItem gives null when nothing is selected or the row is virtualized and
            // not generated yet, so the result may be null.
            return (DataGridRow)grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem);
        }

        /// <summary>
        /// Gets the row of the grid at specified index.
        /// </summary>
        /// <param name="grid">The grid being used.</param>
        /// <param name="index">Index of the row being returned.</param>
        /// <returns>A DataGridRow value.</returns>
        public static DataGridRow? GetRow(this DataGrid grid, int index)
        {
            // -1 is the index a DataGrid reports when nothing is selected.
            if (index == -1)
            {
                return null;
            }

            // Virtualized rows have no container until realized. Forcing layout and scrolling the
            // item into view generates it, and the lookup is retried once. index must be within
            // Items, or Items[index] throws.
            DataGridRow? row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                grid.UpdateLayout();
                grid.ScrollIntoView(grid.Items[index]);
                row = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(index);
            }

            return row;
        }

        /// <summary>
        /// Gets the cell for given grid and row.
        /// </summary>
        /// <param name="grid">The grid being used.</param>
        /// <param name="row">Row of the grid.</param>
        /// <param name="column">The column of specified row.</param>
        /// <returns>A DataGridCell value.</returns>
        public static DataGridCell? GetCell(this DataGrid grid, DataGridRow? row, int column)
        {
            if (row != null)
            {
                // The cells presenter exists only after the row's cells are built. Scrolling the
                // column into view builds it. column must be a valid index into Columns.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(row);

                if (presenter == null)
                {
                    grid.ScrollIntoView(row, grid.Columns[column]);
                    presenter = GetVisualChild<DataGridCellsPresenter>(row);
                }

                // Null if the presenter or that cell container has not been generated.
                return (DataGridCell)presenter?.ItemContainerGenerator.ContainerFromIndex(column);
            }

            return null;
        }

        /// <summary>
        /// Gets the visual child element for a given visual property.
        /// </summary>
        /// <typeparam name="T">Type of child being returned.</typeparam>
        /// <param name="parent">The visual parent element being used.</param>
        /// <returns>A value for type T.</returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first search of descendants that returns the first match in child order. The
            // parent itself is not tested, and null is returned when nothing matches.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;

                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }

                if (child != null)
                {
                    break;
                }
            }

            return child;
        }

        /// <summary>
        /// Gets the first child of type from visual element.
        /// </summary>
        /// <typeparam name="T">Type of child required.</typeparam>
        /// <param name="prop">The visual property of the dependency object.</param>
        /// <returns>Value of T.</returns>
        public static T? GetFirstChildByType<T>(DependencyObject prop) where T : DependencyObject
        {
            // Same depth-first search as GetVisualChild, but it starts from any DependencyObject.
            // null means no descendant of type T exists.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(prop); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(prop, i);

                if (child != null)
                {
                    T? correctlyTyped = child as T;
                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }

                    correctlyTyped = GetFirstChildByType<T>(child);

                    if (correctlyTyped != null)
                    {
                        return correctlyTyped;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the cell of grid by row and column.
        /// </summary>
        /// <param name="grid">The grid being used.</param>
        /// <param name="row">The row of the cell.</param>
        /// <param name="column">The column of specified row.</param>
        /// <returns>A DataGridCell value.</returns>
        public static DataGridCell? GetCell(this DataGrid grid, int row, int column)
        {
            DataGridRow? rowContainer = grid.GetRow(row);
            return grid.GetCell(rowContainer, column);
        }
    }
}
