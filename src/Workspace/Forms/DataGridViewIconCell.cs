/*
 * Grid cell that draws an optional image and an optional small image in front of its text,
 * shifting the text right by the space they take. Whether the small image shows depends on display
 * options read once, when the cell is created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DWLManager.DownloadManager.Configuration;
using DWLManager.Configuration;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// Base class for a cell which can display an image.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DataGridViewIconCell<T> : DataGridViewBaseCell<T>
    {
        DownloadManagerDisplayOptions configuration;
        public DataGridViewIconCell() :
            base()
        {
            Padding = 8;
            // Cached for the cell's lifetime, so later option changes don't reach existing cells.
            configuration = Config.Query<DownloadManagerDisplayOptions>();
        }

        #region Base overrides

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            graphics.FillRectangle(GetBackgroundBrush(cellState), cellBounds);

            // The small image follows DisplayPriorityIcon when there is a main image and
            // DisplaySpeedChangeIcon when there isn't.
            bool showSmallImage = (Image != null && configuration.DisplayPriorityIcon) || (Image == null && configuration.DisplaySpeedChangeIcon);
            int offset = 0;

            if (Image != null)
            {
                graphics.DrawImageUnscaled(Image, cellBounds.X + Padding + offset, cellBounds.Y);
                offset += 20;
            }

            // With Padding 8 and both images, the image goes at X+8, the small image at X+24 (y+6)
            // and the text at X+32. With the image only, the text is at X+28. With the small image
            // only, it goes at X+4 and the text at X+12.
            if (SmallImage != null && showSmallImage)
            {
                offset -= 4;

                graphics.DrawImageUnscaled(SmallImage, cellBounds.X + Padding + offset, cellBounds.Y + 6);
                offset += 8;
            }

            TextRenderer.DrawText(graphics, FormatValue(value), InheritedStyle.Font, new Point(cellBounds.X + offset + Padding, cellBounds.Y + 2), GetTextColor(cellState));


            // Called last so the grid line is drawn over the background fill.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        protected virtual string FormatValue(object value)
        {
            // When set, the callback replaces the cell value as the displayed text.
            return (TextCallBack == null) ? Convert.ToString(value) : TextCallBack();
        }

        #endregion

        #region public properties

        public Image Image { set; get; }
        public Image SmallImage { set; get; }


        public int Padding { set; get; }

        public VariableValueCallBack<string> TextCallBack { set; get; }

        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }
        #endregion
    }
}
