using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DWLManager.Startup;
using DWLManager.Startup.Resources;

namespace DWLManager.Workspace
{
	/// <summary>
	/// The About Dialog.
	/// </summary>
	partial class AboutDialog : Form	{
		public AboutDialog() {
			InitializeComponent();
			// The key must be looked up before the format call below, because the translated text,
			// not the key, holds the placeholder for the product name.
			this.Text = StringTable.GetString(this.Text);
			closeButton.Text = StringTable.GetString(closeButton.Text);
			// Set Texts:
			// Window
			this.Text        = string.Format(Text, this.AssemblyProduct);
			// The designer text "{0} {1}" puts the version first and then the title.
			titleLabel.Text  = string.Format(titleLabel.Text, this.AssemblyVersion, this.AssemblyTitle);
			copyrightLabel.Text = this.AssemblyCopyright;
		}
		const string URI = "http://www.product.example";
		Image logo;
		
		#region Events
		void AboutDialog_Load(object sender, EventArgs e) {
			headerPanel.Paint += delegate(object send, PaintEventArgs ev) {
				Graphics gr = ev.Graphics;
				// Height-1 is the last row inside the client area, so the line runs along the
				// header's bottom edge.
				gr.DrawLine(Pens.DarkGray, 0, headerPanel.ClientSize.Height-1,
				            headerPanel.ClientSize.Width, headerPanel.ClientSize.Height-1);
			};
		}
		protected override void OnClosed(System.EventArgs e) {
			if(logo != null) {
				logo.Dispose();
				logo = null;
			}
			base.OnClosed(e);
		}
		#endregion
		#region Properties
		
		#region Assembly Attribute Accessors
		public string AssemblyTitle {
			get {
				// Falls back to the assembly file name without its extension when there is no
				// title attribute or the title is empty.
				object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				if(attributes.Length > 0) {
					AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
					if(titleAttribute.Title != string.Empty) {
						return titleAttribute.Title;
					}
				}
				return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}
		public string AssemblyVersion {
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}
		public string AssemblyProduct {
			get {
				return StringTable.GetString("General.ProductNameShort");
			}
		}
		public string AssemblyCopyright {
			get {
				return StringTable.GetString("General.ProductCopyright");
			}
		}
		#endregion
		
		string Prepend(string key) {
			// The key is prefixed with "AboutDialog.", so "Title" is looked up as
			// "AboutDialog.Title".
			return StringTable.GetString (string.Format("AboutDialog.{0}", key));
		}
		#endregion
	}
}
