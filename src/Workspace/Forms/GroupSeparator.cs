using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
	/// <summary>
	/// The GroupSeparator class is a label control with bold text that automatically adds a separation line.
	/// </summary>
	public sealed class GroupSeparator : Label
	{
		public GroupSeparator()
		{
			// Bold version of the inherited font.
			Font = new Font(Font, FontStyle.Bold);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			SizeF size = e.Graphics.MeasureString(Text, Font);
			e.Graphics.DrawString(Text, Font, SystemBrushes.ControlText, 0,0);
			// The line starts 5 pixels after the text, at half its height, and runs to the right
			// edge.
			e.Graphics.DrawLine(SystemPens.ControlDarkDark, size.Width + 5, size.Height / 2, ClientSize.Width, size.Height / 2);
		}
	}
}
