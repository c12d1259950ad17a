using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An owner-drawn list box that draws an icon in front of each item.
    /// </summary>
    public class IconListBox : ListBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IconListBox"/> class.
        /// </summary>
        public IconListBox()
        {
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.ItemHeight = 17;
        }

        /// <summary>
        /// Gets or sets the image drawn for items that have no icon of their own.
        /// </summary>
        [DefaultValue(null)]
        public Image DefaultImage { get; set; }

        /// <summary>
        /// Gives every item the height of <see cref="ListBox.ItemHeight"/>.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = this.ItemHeight;
            base.OnMeasureItem(e);
        }

        /// <summary>
        /// Draws the background, the 16x16 icon, the text and the focus rectangle of an item.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            var item = (e.Index >= 0 && e.Index < this.Items.Count) ? this.Items[e.Index] : null;
            IconListEntry.DrawItem(e, item, item == null ? null : this.GetItemText(item), this.DefaultImage);
            base.OnDrawItem(e);
        }
    }
}
