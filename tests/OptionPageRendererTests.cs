using System.Linq;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Workspace.Forms;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class OptionPageRendererTests
    {
        private static Control Editor(Control page, string property)
        {
            return page.Controls.Cast<Control>().First(c => c is IEditor && ((IEditor)c).RelatedProperty.Name == property);
        }

        private static void Select(ComboBox box, string text)
        {
            box.SelectedIndex = box.Items.Cast<object>().Select(box.GetItemText).ToList().IndexOf(text);
        }

        [Fact]
        public void EditedPageAppliesBack()
        {
            TestEnvironment.Register();
            var options = new ProxyOptions();
            var renderer = new OptionPageRenderer();
            Control page = renderer.RenderOptions(options);

            Select((ComboBox)Editor(page, "Type"), "This proxy");
            Editor(page, "ProxyAddress").Text = "127.0.0.1";
            ((NumericUpDown)Editor(page, "ProxyPort")).Value = 8080;
            ((CredentialsEditor)Editor(page, "Credentials")).Credentials = new Core.Network.Credentials(@"dom\bob", "pw");
            renderer.ApplyChanges();

            Assert.Equal(ProxyType.Custom, options.Type);
            Assert.Equal("127.0.0.1", options.ProxyAddress);
            Assert.Equal(8080, options.ProxyPort);
            Assert.Equal(@"dom\bob", options.Credentials.FullUserName);
        }

        [Fact]
        public void FlagsEditorAppliesTheCheckedFlags()
        {
            TestEnvironment.Register();
            var options = new QueueManagerOptions();
            var renderer = new OptionPageRenderer();
            var flags = (CheckedListBox)Editor(renderer.RenderOptions(options), "FailOnCertificateErrors");

            flags.SetItemChecked(0, false);
            renderer.ApplyChanges();

            Assert.Equal(2, options.FailOnCertificateErrors.ToString().Split(',').Length);
        }

        [Fact]
        public void ValidationFunctionDisablesTheDependentEditor()
        {
            TestEnvironment.Register();
            Control page = new OptionPageRenderer().RenderOptions(new ProxyOptions());
            Control address = Editor(page, "ProxyAddress");

            Assert.False(address.Enabled);
            Select((ComboBox)Editor(page, "Type"), "This proxy");
            Assert.True(address.Enabled);
            Select((ComboBox)Editor(page, "Type"), "No proxy");
            Assert.False(address.Enabled);
        }
    }
}
