using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// A text cell whose four borders can be set individually.
    /// </summary>
    public class DataGridViewBorderCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewBorderCell"/> class with no borders.
        /// </summary>
        public DataGridViewBorderCell()
        {
            this.Top = DataGridViewAdvancedCellBorderStyle.None;
            this.Left = DataGridViewAdvancedCellBorderStyle.None;
            this.Right = DataGridViewAdvancedCellBorderStyle.None;
            this.Bottom = DataGridViewAdvancedCellBorderStyle.None;
        }

        /// <summary>
        /// Gets or sets the style of the top border.
        /// </summary>
        public DataGridViewAdvancedCellBorderStyle Top { get; set; }

        /// <summary>
        /// Gets or sets the style of the left border.
        /// </summary>
        public DataGridViewAdvancedCellBorderStyle Left { get; set; }

        /// <summary>
        /// Gets or sets the style of the right border.
        /// </summary>
        public DataGridViewAdvancedCellBorderStyle Right { get; set; }

        /// <summary>
        /// Gets or sets the style of the bottom border.
        /// </summary>
        public DataGridViewAdvancedCellBorderStyle Bottom { get; set; }

        /// <summary>
        /// Returns the border style made of the four sides of this cell.
        /// </summary>
        public override DataGridViewAdvancedBorderStyle AdjustCellBorderStyle(DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStyleInput, DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStylePlaceholder, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            // The placeholder is filled rather than the input, which is shared by the whole grid.
            dataGridViewAdvancedBorderStylePlaceholder.Top = this.Top;
            dataGridViewAdvancedBorderStylePlaceholder.Left = this.Left;
            dataGridViewAdvancedBorderStylePlaceholder.Right = this.Right;
            dataGridViewAdvancedBorderStylePlaceholder.Bottom = this.Bottom;
            return dataGridViewAdvancedBorderStylePlaceholder;
        }

        /// <summary>
        /// Creates a copy of the cell, including the four border styles.
        /// </summary>
        public override object Clone()
        {
            var cell = (DataGridViewBorderCell)base.Clone();
            cell.Top = this.Top;
            cell.Left = this.Left;
            cell.Right = this.Right;
            cell.Bottom = this.Bottom;
            return cell;
        }
    }
}
