using System;
using System.IO;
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
            log.AddEntry(LogEntryType.Warning, "drwxr-x {dir}");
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
            Assert.EndsWith("\tdrwxr-x {dir}", tab[0]);
            Assert.Equal("\t\t\tsecond", tab[3]);

            string csv = SaveAs(LogSaveType.Csv);
            Assert.StartsWith("\"1\";\"", csv);
            Assert.Contains("\"\";\"\";\"\";\"first\"\r\n", csv);
        }

        [Fact]
        public void SavesHtmlRowsForContinuationLines()
        {
            string html = SaveAs(LogSaveType.Html);

            Assert.StartsWith("<html><body><table border=1><tr><th>No.</th>", html);
            Assert.Contains("</td></tr>\r\n<tr><td>2</td>", html);
            Assert.Contains("<tr><td colspan=3>&nbsp;</td><td>first<br>\r\nsecond<br></td></tr></table></body></html>", html);
        }
    }
}
