// Stand-in for the chart data sheet of Syncfusion.DocIO.DLS.WChart (Syncfusion.DocIO /
// Syncfusion.OfficeChart): cells addressed by row and column from 1, and ranges of them that a series
// takes its values from and the category axis its labels from.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    public class ChartData
    {
        private readonly Dictionary<(int, int), object> cells = new Dictionary<(int, int), object>();

        public void SetValue(int row, int column, object value)
        {
            cells[(row, column)] = value;
        }

        internal object GetValue(int row, int column)
        {
            return cells.TryGetValue((row, column), out object value) ? value : null;
        }

        /// <summary>
        /// The block of cells from (firstRow, firstColumn) to (lastRow, lastColumn).
        /// </summary>
        public ChartRange this[int firstRow, int firstColumn, int lastRow, int lastColumn]
        {
            get { return new ChartRange(this, firstRow, firstColumn, lastRow, lastColumn); }
        }
    }

    public class ChartRange
    {
        private readonly ChartData data;
        private readonly int firstRow, firstColumn, lastRow, lastColumn;

        internal ChartRange(ChartData data, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            this.data = data;
            this.firstRow = firstRow;
            this.firstColumn = firstColumn;
            this.lastRow = lastRow;
            this.lastColumn = lastColumn;
        }

        /// <summary>
        /// The cell values of the range, row by row, read when asked so that later SetValue calls
        /// show.
        /// </summary>
        internal List<object> GetCells()
        {
            var result = new List<object>();
            for (int row = firstRow; row <= lastRow; row++)
                for (int column = firstColumn; column <= lastColumn; column++)
                    result.Add(data.GetValue(row, column));
            return result;
        }
    }
}
