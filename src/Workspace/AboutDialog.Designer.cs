using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace DWLManager.Workspace
{
	#region Form Definition
	partial class AboutDialog
	{
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">
		/// true if managed resources should be disposed; otherwise, false.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing){
				if (components != null) {
					components.Dispose();				}
			}
			base.Dispose(disposing);		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDialog));
			this.logoBox = new PictureBox();
			this.titleLabel = new Label();
			this.closeButton = new Button();
			this.copyrightLabel = new Label();
			this.headerPanel = new Panel();
			((ISupportInitialize)(this.logoBox)).BeginInit();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// logoBox
			this.logoBox.BackColor = Color.White;
			this.logoBox.Image = ((Image)(resources.GetObject("logoBox.Image")));
			this.logoBox.Location = new Point(10, 3);
			this.logoBox.Name = "logoBox";
			this.logoBox.Size = new Size(425, 67);
			this.logoBox.TabIndex = 0;
			this.logoBox.TabStop = false;
			// titleLabel
			this.titleLabel.AutoSize = true;
			this.titleLabel.BackColor = Color.White;
			this.titleLabel.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.titleLabel.Location = new Point(83, 57);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new Size(59, 13);
			this.titleLabel.TabIndex = 1;
			this.titleLabel.Text = "{0} {1}";
			// closeButton
			this.closeButton.DialogResult = DialogResult.OK;
			this.closeButton.Location = new Point(360, 92);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size(75, 23);
			this.closeButton.TabIndex = 3;
			this.closeButton.Text = "AboutDialog.AcceptButton";
			this.closeButton.UseVisualStyleBackColor = true;
			// copyrightLabel
			this.copyrightLabel.AutoSize = true;
			this.copyrightLabel.Location = new Point(14, 92);
			this.copyrightLabel.Name = "copyrightLabel";
			this.copyrightLabel.Size = new Size(57, 13);
			this.copyrightLabel.TabIndex = 4;
			this.copyrightLabel.Text = "[Copyright]";
			// headerPanel
			this.headerPanel.BackColor = Color.White;
			this.headerPanel.Controls.Add(this.titleLabel);
			this.headerPanel.Controls.Add(this.logoBox);
			this.headerPanel.Dock = DockStyle.Top;
			this.headerPanel.Location = new Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new Size(438, 79);
			this.headerPanel.TabIndex = 6;
			// AboutDialog
			this.AcceptButton = this.closeButton;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(438, 130);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.copyrightLabel);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "AboutDialog.DialogTitle";
			this.Load += new System.EventHandler(this.AboutDialog_Load);
			((ISupportInitialize)(this.logoBox)).EndInit();
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}		
		#endregion
		#region Designer Controls
		private IContainer components;
		private PictureBox logoBox;
		private Label titleLabel;
		private Button closeButton;
		private Label copyrightLabel;
		private Panel headerPanel;
		#endregion
	}
}
