using System;
using System.Globalization;
using System.Threading;
using DWLManager.FtpManager;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class ListingParserTests
    {
        [Fact]
        public void UnixAndIisLinesGiveNamesSizesAndDates()
        {
            var parser = new ListingParser(new Uri("ftp://host/pub/"));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                FileNode unix = parser.Parse("-rw-r--r--    1 ftp      ftp          2048 Mar 05  2021 a.bin");
                FileNode folder = parser.Parse("drwxr-xr-x    2 ftp      ftp          4096 Mar 05  2021 sub");
                FileNode iis = parser.Parse("01-15-25  03:45PM                 1234 report.pdf");
                FileNode iisFolder = parser.Parse("12-31-98  11:00AM       <DIR>          docs");
                FileNode link = parser.Parse("lrwxrwxrwx    1 ftp      ftp             5 Mar 05  2021 latest -> a.bin");
                FileNode rootLink = parser.Parse("lrwxrwxrwx    1 ftp      ftp             5 Mar 05  2021 srv -> /srv/b");

                Assert.Equal(new object[] { "a.bin", 2048L, new DateTime(2021, 3, 5), false, "ftp://host/pub/a.bin" },
                    new object[] { unix.FileName, unix.Size, unix.ChangeDate.Date, unix.IsDirectory, unix.FileUri.ToString() });
                Assert.True(folder.IsDirectory);
                Assert.Equal(new object[] { "report.pdf", 1234L, new DateTime(2025, 1, 15, 15, 45, 0), false },
                    new object[] { iis.FileName, iis.Size, iis.ChangeDate, iis.IsDirectory });
                Assert.Equal(new object[] { "docs", true, new DateTime(1998, 12, 31, 11, 0, 0) },
                    new object[] { iisFolder.FileName, iisFolder.IsDirectory, iisFolder.ChangeDate });
                // A link's relative destination starts from the link's folder.
                Assert.Equal(new[] { "latest", "ftp://host/pub/a.bin", "ftp://host/srv/b" },
                    new[] { link.FileName, link.FileUri.ToString(), rootLink.FileUri.ToString() });
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
