using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DWLManager.Logging;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class GridLogTests
    {
        private static string SaveAs(LogSaveType type)
        {
            TestEnvironment.Register();
            var grid = new DataGridView { AllowUserToAddRows = false };
            for (int i = 0; i < 4; i++)
                grid.Columns.Add("c" + i, "c" + i);

            var log = new GridLog(grid) { Active = true };
            log.AddEntry(LogEntryType.Warning, "drwxr-x <{dir}>");
            log.AddEntry(new LogEntry(LogEntryType.Error, "first\r\nsecond", "Log.Message"));
            Assert.Equal(4, grid.Rows.Count);

            var file = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            log.Save(type, file);
            return File.ReadAllText(file.FullName);
        }

        [Fact]
        public void SavesTabAndCsv()
        {
            string[] tab = SaveAs(LogSaveType.Tab).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(4, tab.Length);
            Assert.StartsWith("1\t", tab[0]);
            Assert.EndsWith("\tdrwxr-x <{dir}>", tab[0]);
            Assert.Equal("\t\t\tsecond", tab[3]);

            string csv = SaveAs(LogSaveType.Csv);
            Assert.StartsWith("\"1\";\"", csv);
            Assert.Contains("\"\";\"\";\"\";\"first\"\r\n", csv);
        }

        [Fact]
        public void LogPastItsLimitTrimsTheGridOnlyWhileShown()
        {
            TestEnvironment.Register();
            var options = Configuration.Config.Query<Logging.Configuration.LogOptions>();
            var grid = new DataGridView { AllowUserToAddRows = false };
            for (int i = 0; i < 4; i++)
                grid.Columns.Add("c" + i, "c" + i);
            options.MaxEntry = (Logging.Configuration.LogSize)1;
            try
            {
                var shown = new GridLog(grid) { Active = true };
                var hidden = new GridLog(grid);
                shown.AddEntry(LogEntryType.Information, "shown");
                hidden.AddEntry(LogEntryType.Information, "one");
                hidden.AddEntry(LogEntryType.Information, "two");
                Assert.Equal("shown", grid.Rows.Cast<DataGridViewRow>().Single().Cells[3].Value);

                shown.Active = false;
                hidden.Active = true;
                hidden.AddEntry(LogEntryType.Information, "three");
                Assert.Equal("three", grid.Rows.Cast<DataGridViewRow>().Single().Cells[3].Value);
            }
            finally
            {
                options.MaxEntry = Logging.Configuration.LogSize.Entries1000;
            }
        }

        [Fact]
        public void SavesHtmlRowsForContinuationLines()
        {
            string html = SaveAs(LogSaveType.Html);

            Assert.StartsWith("<html><body><table border=1><tr><th>No.</th>", html);
            Assert.Contains("<td>drwxr-x &lt;{dir}&gt;</td></tr>", html);
            Assert.Contains("</td></tr>\r\n<tr><td>2</td>", html);
            Assert.Contains("<tr><td colspan=3>&nbsp;</td><td>first<br>\r\nsecond<br></td></tr></table></body></html>", html);
        }
    }
}
