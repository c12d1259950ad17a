/*
 * Draws its own items and reads meaning from each item's string form. Text starting with ">" is a
 * bold group header that cannot stay selected, and any other item is "caption|value", drawn as the
 * caption with the number returned by GetSelectedValue. When a header gets selected, the selection
 * moves on, using the last arrow key to choose the direction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
	/// <summary>
	/// This listbox is collapsible and can show toolbar buttons.
	/// </summary>
	public sealed class GroupListBox : ListBox {
		public GroupListBox() {
			// Double buffering paints each frame off screen, and OwnerDrawFixed routes every item
			// through OnDrawItem.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,true);
			DrawMode = DrawMode.OwnerDrawFixed;
		}
		/// <summary>
		/// True when the last key pressed was Up, so a skipped header moves the selection the way
		/// the user was going; a mouse click reuses the last key's value.
		/// </summary>
		bool moveUp;
		
		#region Overrides
		protected override void OnSelectedIndexChanged(EventArgs e) {
			base.OnSelectedIndexChanged (e);
			if(SelectedIndex != -1) {
				// With items ">A","x|1",">B","y|2", Down onto 2 moves to 3 and Up onto 2 moves to
				// 1; a header at index 1 steps down and a last header steps up. Assigning
				// SelectedIndex raises this handler again, so adjacent headers are skipped one by
				// one.
				if(Items[SelectedIndex].ToString().StartsWith(">")) {
					// We cannot select that item - it is a group header! A header at the end steps up.
					SelectedIndex = SelectedIndex + ((moveUp && SelectedIndex > 1) || SelectedIndex == Items.Count - 1 ? -1 : 1);
				}
			}
		}
		
		protected override void OnMeasureItem(MeasureItemEventArgs e) {
			e.ItemWidth = ClientSize.Width;
			e.ItemHeight = 26;
			base.OnMeasureItem(e);
		}
		
		protected override void OnDrawItem(DrawItemEventArgs e) {
			if(e.Index != -1) {
				if(Items[e.Index].ToString().StartsWith(">")) {
					DrawHeader(Items[e.Index].ToString().Trim('>'), e);
				}
				else {
					DrawNormalItem(Items[e.Index].ToString(), e);
				}
			}
			base.OnDrawItem (e);
		}
		
		protected override void OnKeyDown(KeyEventArgs e ) {
			moveUp = e.KeyCode == Keys.Up;
			base.OnKeyDown(e);
		}
		
		#endregion
		
		#region Drawing
		
		void DrawNormalItem(string caption, DrawItemEventArgs e) {
			// Only the text before the first "|" is drawn, so "Upload|3" shows "Upload".
			caption = caption.Split('|')[0];
			Brush fontBrush;
			if((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				fontBrush = SystemBrushes.HighlightText;
				e.Graphics.FillRectangle(SystemBrushes.Highlight, 
				                         new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height)
				);
			}
			else {
				fontBrush = SystemBrushes.ControlText;
				e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
			}

			
			// Draw the caption, leaving a margin
			SizeF txtSize = e.Graphics.MeasureString(caption, Font);
			// Centred vertically: a 26-pixel row with 13-pixel text starts the text at Y+6.5.
			e.Graphics.DrawString(caption, e.Font, fontBrush,
			                      e.Bounds.X + 10,
			                      e.Bounds.Y + (e.Bounds.Height - txtSize.Height) / 2
			                     );
		}
		
		void DrawHeader(string caption, DrawItemEventArgs e) {
			e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
			
			// Draw the caption first
			Font sectionFont = new Font(e.Font, FontStyle.Bold);
			SizeF txtSize = e.Graphics.MeasureString(caption, sectionFont);
			e.Graphics.DrawString(caption, sectionFont, SystemBrushes.ControlText,
			                      e.Bounds.X + 2,
			                      e.Bounds.Y + (e.Bounds.Height - txtSize.Height) / 2);
			// A bold font is created for every header drawn, so it is disposed right away.
			sectionFont.Dispose();
		}
		
		#endregion
		
		#region Methods
		public int GetSelectedValue() {
			if(SelectedIndex != -1) {
				string line = Items[SelectedIndex].ToString();
				if(!line.StartsWith(">")) {
					// "Upload|3" gives 3; an item with no "|" has no second part, so the index
					// throws.
					return int.Parse(line.Split('|')[1]);
				}
			}
			// Returns -1 when nothing is selected or the selection is a header.
			return -1;
		}
		#endregion
	}
}
