using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An entry of an <see cref="IconComboBox"/> or <see cref="IconListBox"/>: a text with an icon and an associated value.
    /// </summary>
    public class IconListEntry
    {
        /// <summary>
        /// Gets or sets the icon drawn in front of the text. When <c>null</c> the list's default image is drawn.
        /// </summary>
        public Image Icon { get; set; }

        /// <summary>
        /// Gets or sets the displayed text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the value associated with the entry.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Returns the displayed text.
        /// </summary>
        public override string ToString()
        {
            return this.Text;
        }

        /// <summary>
        /// Draws the background, the 16x16 icon (the entry's, else the default image), the text
        /// and the focus rectangle of a list item.
        /// </summary>
        internal static void DrawItem(DrawItemEventArgs e, object item, string text, Image defaultImage)
        {
            e.DrawBackground();

            if (item != null)
            {
                var entry = item as IconListEntry;
                var image = (entry != null && entry.Icon != null) ? entry.Icon : defaultImage;

                if (image != null)
                {
                    e.Graphics.DrawImage(image, new Rectangle(e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16));
                }

                var textBounds = new Rectangle(e.Bounds.X + 20, e.Bounds.Y, e.Bounds.Width - 20, e.Bounds.Height);
                TextRenderer.DrawText(
                    e.Graphics,
                    text,
                    e.Font,
                    textBounds,
                    e.ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }

            e.DrawFocusRectangle();
        }
    }
}
