/*
 * Draws a percentage cell in a DataGridView: background, a progress bar, and the value with a
 * percent sign at the right. The bar is drawn with the system ProgressBarRenderer when the display
 * option SystemStyleProgress is on and visual styles are supported; otherwise it is a navy outline
 * and fill. The options object is fetched once per cell, and base.Paint runs after the custom
 * drawing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Activity;
using DWLManager.Workspace.Forms;
using DWLManager.DownloadManager.Downloading;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// Defines the DataGridViewCell type which allows the datagrid view to display a progress bar instead of text
    /// </summary>
    public class DataGridViewProgressBarCell : DataGridViewBaseCell<int>
    {
        /// <summary>
        /// Cached size of "100%" in the menu font, measured on the first paint, so the bar always
        /// leaves room for the widest label.
        /// </summary>
        SizeF textSize;
        DownloadManagerDisplayOptions conf;
        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridViewProgressBarCell"/> class.
        /// </summary>
        public DataGridViewProgressBarCell()
        {
            
            conf = Config.Query<DownloadManagerDisplayOptions>();
        }

        /// <summary>
        /// Defines the method to open when painting is required
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
           int rowIndex, DataGridViewElementStates cellState,
           object value, object formattedValue, string errorText,
           DataGridViewCellStyle cellStyle,
           DataGridViewAdvancedBorderStyle advancedBorderStyle,
           DataGridViewPaintParts paintParts)
        {
            // Null paints as 0, and negative values are drawn as 0 at 1215.
            if (value == null)
                value = 0;

            // When the row is selected, the bar uses the highlight text colour so it contrasts
            // with the selection background.
            bool selected = (cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
            Pen barPen = selected ? SystemPens.HighlightText : Pens.Navy;
            Brush barBrush= selected ? SystemBrushes.HighlightText : Brushes.Navy;
            
            graphics.FillRectangle(GetBackgroundBrush(cellState), cellBounds);
            if(Convert.ToInt64(value)<0)
                value = 0;

            string text = value.ToString()+"%";

            // A default SizeF means the text has not been measured yet.
            if (textSize == new SizeF()) textSize = graphics.MeasureString("100%", SystemFonts.MenuFont);

            if(EnableVisualTheme && ProgressBarRenderer.IsSupported) {
                ProgressBarRenderer.DrawHorizontalBar(graphics, new Rectangle(cellBounds.X + 4, cellBounds.Y + 3, cellBounds.Width - 8 - (int)textSize.Width, cellBounds.Height - 6));
                // Chunks sit 2px right and 3px down inside the track. For a cell 200 wide with
                // text width 30, the track is 200-8-30=162 and 50% gives (200-11-30)/100*50=79.5,
                // truncated to 79.
                ProgressBarRenderer.DrawHorizontalChunks(graphics, new Rectangle(cellBounds.X + 6, cellBounds.Y + 6, (int)(((float)cellBounds.Width - 11 - textSize.Width) / 100 * Convert.ToInt64(value)), cellBounds.Height - 12));
            }
            else
            {
                graphics.DrawRectangle(barPen, new Rectangle(cellBounds.X+4, cellBounds.Y+3, cellBounds.Width-8 - (int)textSize.Width, cellBounds.Height-6));
                // The fill starts at the outline's origin; with width 200, text width 30 and 50%,
                // it is (200-8-30)/100*50=81 wide, and 100% matches the 162-wide outline.
                graphics.FillRectangle(barBrush, new RectangleF(cellBounds.X + 4, cellBounds.Y + 3, ((cellBounds.Width - 8 - textSize.Width) / 100 * Convert.ToInt64(value)),  cellBounds.Height - 6));
            }
            // The text is placed at the right edge minus the measured "100%" width, in the space
            // the bar leaves free.
            TextRenderer.DrawText(graphics, text, InheritedStyle.Font, new Point(cellBounds.X + cellBounds.Width - (int)textSize.Width , cellBounds.Y + 2), GetTextColor(cellState));
            base.Paint(graphics, clipBounds, cellBounds,
           rowIndex, cellState, value, formattedValue, errorText,
           cellStyle, advancedBorderStyle, paintParts);
        }

        /// <summary>
        /// Gets a value indicating whether [enable visual theme].
        /// </summary>
        /// <value><c>true</c> if [enable visual theme]; otherwise, <c>false</c>.</value>
        public bool EnableVisualTheme
        {
            get
            {
                // Read on every paint from the options object fetched in the constructor.
                return conf.SystemStyleProgress;
            }
        }
    }
}
