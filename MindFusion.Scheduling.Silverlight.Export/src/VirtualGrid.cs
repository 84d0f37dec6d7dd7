using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MindFusion.Scheduling.Silverlight.Export
{
    /// <summary>
    ///     Represents a grid that does not exist but is used to dissect the schedule in cells.
    /// </summary>
    internal class VirtualGrid
    {
        /// <summary>
        ///     Contains all columns of the grid.
        /// </summary>
        private List<double> columns;

        /// <summary>
        ///     Contains all rows of the grid.
        /// </summary>
        private List<double> rows;

        /// <summary>
        ///     Constructs an instance with default values.
        /// </summary>
        public VirtualGrid()
        {
			// Edges closer than 1 point are treated as the same grid line, and by default no cell
			// is capped in size.
			MinCellSize = 1;
			MaxCellSize = double.MaxValue;
        }

        /// <summary>
        ///     Adds an UIElement that should be dissected by this grid.
        ///     Must be called right after <see cref="VirtualGrid.Initialize" />.
        /// </summary>
        /// <param name="element"> Element to divide. </param>
        /// <param name="left"> Horizontal position of the element. </param>
        /// <param name="top"> Vertical position of the element. </param>
        public void Add(UIElement element, double left, double top)
        {
            // Only FrameworkElement exposes ActualWidth/ActualHeight, so any other UIElement is
            // silently skipped and never gets a distribution.
            var frameworkElement = element as FrameworkElement;
            if (frameworkElement == null)
                return;

            var region = new Rect(left, top, frameworkElement.ActualWidth, frameworkElement.ActualHeight);

            // convert to excel points
            region.X = ConvertToPoints(region.X);
            region.Y = ConvertToPoints(region.Y);
            region.Width = ConvertToPoints(region.Width);
            region.Height = ConvertToPoints(region.Height);

            // split by each element
            HSplit(region.Left);
            HSplit(region.Right);
            VSplit(region.Top);
            VSplit(region.Bottom);

            // Dictionary.Add throws if the same element is added twice before the next Initialize.
            elementMap.Add(element, region);
        }

        /// <summary>
        ///     Converts the value to points.
        /// </summary>
        /// <param name="value"> Value to convert. </param>
        /// <returns> The converted value. </returns>
        private double ConvertToPoints(double value)
        {
            // the default size of 1 point is 1/72 of 1 inch
            return value / 96 * 72;
        }

        /// <summary>
        ///     Initializes the grid column and row lists.
        /// </summary>
        /// <remarks>
        ///     Must be called right before adding <see cref="VirtualGrid.Add" />.
        /// </remarks>
        public void Initialize()
        {
            // Initialize replaces all lists and maps, so any grid and distribution from a previous
            // pass are discarded. Add before Initialize would hit null collections.
            columns = new List<double>();
            rows = new List<double>();
            elementMap = new Dictionary<UIElement, Rect>();
            distribution = new Dictionary<UIElement, GridDistribution>();
        }

        /// <summary>
        ///     Completes the initialization of the inner split mechanism.
        ///     Should be called after adding all elements.
        /// </summary>
        public void Complete()
        {
            // Runs once after all Add calls. Calling it again would insert more lines into
            // already-split lists without updating the distribution to match.
            double prev;
            int i;

            // fill virtual columns according to max cell width
            prev = 0;
            i = 0;

            while (i < columns.Count)
            {
                // Breaks an over-wide gap into MaxCellSize pieces. Example: with MaxCellSize 100,
                // prev 0 and columns[i] 250, lines are inserted at 100 and 200 before 250 is
                // reached.
                while (columns[i] - prev > MaxCellSize)
                {
                    columns.Insert(i, prev + MaxCellSize);
                    // After the insert, columns[i] is the new line, so prev advances to it and i
                    // moves back onto the original value for the next test.
                    prev = columns[i++];
                }

                prev = columns[i++];
            }

            // fill virtual rows according to max cell height
            prev = 0;
            i = 0;

            while (i < rows.Count)
            {
                while (rows[i] - prev > MaxCellSize)
                {
                    rows.Insert(i, prev + MaxCellSize);
                    prev = rows[i];
                    i++;
                }

                prev = rows[i++];
            }

            // remove leading zeroes
            while (columns.Count > 0 && columns[0] == 0)
            {
                columns.RemoveAt(0);
            }

            while (rows.Count > 0 && rows[0] == 0)
            {
                rows.RemoveAt(0);
            }

            // distribute grid by elements
            foreach (var element in elementMap.Keys)
            {
                var span = elementMap[element];

                // FindRow/FindColumn return the index of the split line at that edge, or -1 when
                // no split is within MinCellSize. The +1 makes the element start in the cell after
                // its top/left line, and the span is the number of lines from there to the far
                // edge line.
                var r1 = FindRow(span.Top) + 1;
                var r2 = FindRow(span.Bottom);
                var c1 = FindColumn(span.Left) + 1;
                var c2 = FindColumn(span.Right);

                distribution[element] = new GridDistribution
                {
                    Row = r1,
                    RowSpan = r2 - r1,
                    Column = c1,
                    ColumnSpan = c2 - c1
                };
            }
        }

        /// <summary>
        ///     Splits grid horizontally by inserting a virtual column.
        /// </summary>
        /// <param name="value"> Horizontal position of the division. </param>
        public void HSplit(double value)
        {
            for (var i = 0; i < columns.Count; i++)
            {
                var column = columns[i];

                // Values within MinCellSize of an existing line are merged into it, so
                // near-coincident element edges never create a sliver cell. The list stays sorted
                // and free of near-duplicates.
                if (CloseEnough(column, value))
                    return;

                // The list is kept ascending, so the first larger line marks the insertion point.
                if (column > value)
                {
                    columns.Insert(i, value);
                    return;
                }
            }

            // means it's already the biggest column
            columns.Add(value);
        }

        /// <summary>
        ///     Splits grid vertically by inserting a virtual row.
        /// </summary>
        /// <param name="value"> Vertical position of the division. </param>
        public void VSplit(double value)
        {
            for (var i = 0; i < rows.Count; i++)
            {
                var row = rows[i];

                if (CloseEnough(row, value))
                    return;

                if (row > value)
                {
                    rows.Insert(i, value);
                    return;
                }
            }

            // means it's already the biggest row
            rows.Add(value);
        }

        /// <summary>
        ///     Finds row at the specified grid position.
        /// </summary>
        /// <param name="value"> Collocation to search. </param>
        /// <returns> Index of the found row. </returns>
        private int FindRow(double value)
        {
            return FindValue(value, rows);
        }

        /// <summary>
        ///     Finds column at the specified grid position.
        /// </summary>
        /// <param name="value"> Collocation to search. </param>
        /// <returns> Index of the found column. </returns>
        private int FindColumn(double value)
        {
            return FindValue(value, columns);
        }

        /// <summary>
        ///     Looks for a position in the list.
        /// </summary>
        /// <param name="value"> Position value to search. </param>
        /// <param name="list"> List to search. </param>
        /// <returns> Index of the search position. </returns>
        private int FindValue(double value, List<double> list)
        {
            for (var i = 0; i < list.Count; i++)
            {
                // The first match wins, which matters when two stored lines are both within
                // MinCellSize of the value.
                if (CloseEnough(list[i], value))
                    // fake equality is supported.
                    return i;
            }

            return -1;
        }

        /// <summary>
        ///     Compares two different values for equality.
        /// </summary>
        /// <param name="a"> First value to compare. </param>
        /// <param name="b"> Second value to compare. </param>
        /// <returns> True, if they differ not more than <see cref="MinCellSize" /> otherwise False. </returns>
        private bool CloseEnough(double a, double b)
        {
            // The tolerance is inclusive. With MinCellSize 1, lines at 10 and 11 count as equal,
            // but 10 and 11.5 do not.
            return Math.Abs(a - b) <= MinCellSize;
        }

        /// <summary>
        ///     Gets row index of the element.
        /// </summary>
        /// <param name="element"> Element to search. </param>
        /// <returns> Index of the row holding this element. </returns>
        public int GetElementRow(UIElement element)
        {
            // Throws KeyNotFoundException for an element that was not added, or before Complete
            // has run.
            return distribution[element].Row;
        }

        /// <summary>
        ///     Gets column index of the element.
        /// </summary>
        /// <param name="element"> Element to search. </param>
        /// <returns> Column index of the element. </returns>
        public int GetElementColumn(UIElement element)
        {
            return distribution[element].Column;
        }

        /// <summary>
        ///     Gets the number of rows that an element occupy.
        /// </summary>
        /// <param name="element"> Element to search. </param>
        /// <returns> The number of rows. </returns>
        public int GetElementRowSpan(UIElement element)
        {
            return distribution[element].RowSpan;
        }

        /// <summary>
        ///     Gets the number of columns that an element occupy.
        /// </summary>
        /// <param name="element"> Element to search. </param>
        /// <returns> The number of columns. </returns>
        public int GetElementColumnSpan(UIElement element)
        {
            return distribution[element].ColumnSpan;
        }

        /// <summary>
        ///     Gets the width of a column by its number.
        /// </summary>
        /// <param name="column"> Number of the column. </param>
        /// <returns> Width of the specified column. </returns>
        public double GetColumnWidth(int column)
        {
            // Lines are stored as absolute offsets, so the first cell's width is its own offset
            // from 0, and each later width is the difference from the previous line.
            if (column == 0)
                return columns[0];

            return columns[column] - columns[column - 1];
        }

        /// <summary>
        ///     Gets the height of a row by its number.
        /// </summary>
        /// <param name="row"> Number of the row. </param>
        /// <returns> Height of the specified row. </returns>
        public double GetRowHeight(int row)
        {
            if (row == 0)
                return rows[0];

            return rows[row] - rows[row - 1];
        }

        /// <summary>
        ///     Contains a map of element to element's bounds.
        /// </summary>
        private Dictionary<UIElement, Rect> elementMap;

        /// <summary>
        ///     Contains a map of element to element's distribution.
        /// </summary>
        private Dictionary<UIElement, GridDistribution> distribution;

        /// <summary>
        ///     Gets all elements contained in the grid.
        /// </summary>
        public IEnumerable<UIElement> Elements
        {
            // Holds only elements processed by Complete. Before Complete is called it is empty.
            get { return distribution.Keys; }
        }

        /// <summary>
        ///     Gets list of column widths.
        /// </summary>
        public List<double> ColumnWidths
        {
            // These return the absolute line positions, not widths. Use
            // GetColumnWidth/GetRowHeight for sizes. The list is shared, not a copy.
            get { return columns; }
        }

        /// <summary>
        ///     Gets list of row heights.
        /// </summary>
        public List<double> RowHeights
        {
            get { return rows; }
        }

        /// <summary>
        ///     Gets or sets minimum cell size allowed.
        /// </summary>
        /// <remarks>
        ///     Operations that produce narrower cells are ignored.
        /// </remarks>
        public double MinCellSize { get; set; }

        /// <summary>
        ///     Gets or sets maximum cell size allowed.
        /// </summary>
        /// <remarks>
        ///     Result cells are inserted where widths, heights are overcome this value.
        /// </remarks>
        public double MaxCellSize { get; set; }
    }

    /// <summary>
    /// Spreadsheet placement of one element: the zero-based first cell and the number of cells
    /// covered in each direction.
    /// </summary>
    class GridDistribution
    {
        public int Row { get; set; }
        public int RowSpan { get; set; }
        public int Column { get; set; }
        public int ColumnSpan { get; set; }
    }
}
