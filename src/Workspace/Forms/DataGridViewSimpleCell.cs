using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// A cell that displays its value as plain text.
    /// </summary>
    /// <typeparam name="T">The type that will be displayed.</typeparam>
    public class DataGridViewSimpleCell<T> : DataGridViewBaseCell<T>
    {
        /// <summary>
        /// Paints the background and the current value, which callers may set directly, then the
        /// grid line.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            graphics.FillRectangle(GetBackgroundBrush(cellState), cellBounds);

            TextRenderer.DrawText(graphics, FormatValue(CurrentValue), cellStyle.Font, new Point(cellBounds.X + 2, cellBounds.Y + 2), GetTextColor(cellState));

            // Border drawn last so the text cannot cover it.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }
}
