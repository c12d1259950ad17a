using System;
using System.Globalization;
using System.IO;
namespace DWLManager.FtpManager {
	/// <summary>
	/// Parses one line at a time; LastError describes only the most recent Parse call.
	/// </summary>
	class ListingParser {
		
		Uri currentUri;
		                               
		public ListingParser(Uri currentUri) {
			this.currentUri = currentUri;
		}
		
		/// <summary>
		/// Gets the last exception that occurred while parsing the current listing.
		/// </summary>
		public Exception LastError {
			get; set;
		}
		
		/// <summary>
		/// Parses a single line of received ftp listing and generates a file node.
		/// </summary>
		/// <param name="value">The received line.</param>
		public FileNode Parse(string value) {
			LastError = null;
			try {
				// Drops short lines such as a Unix "total 12" header.
				if(value.Length < 15) return null;
				// Unix lines start with a type of '-', 'd' or 'l'; anything else is read as a
				// Windows listing, which starts with a date.
				if(!value.StartsWith("-") && !value.StartsWith("d") && !value.StartsWith("l")) {
					return ParseWindowsListing(value);
				}
				return ParseUnixListing(value);
			}
			catch(Exception ex) {
				LastError = ex;
				return null;
			}
		}
		
		FileNode ParseUnixListing(string line) {
			string linerest = line;
			string url = currentUri.ToString();
			
			bool isDir = false;
			bool isLink = false;
			int year = 0;

			string month = string.Empty;
			string day = string.Empty;
			string ext = string.Empty;

			string[] tokens = new string[9];
			
			try {
				// Eight space-separated fields: permissions, links, owner, group, size, month,
				// day, time or year; the rest is the name, so names with spaces survive. A missing
				// space throws into the catch.
				for(int i = 0; i < 8; i++) {
					tokens[i] = linerest.Substring(0, linerest.IndexOf(" "));
					linerest = linerest.Remove(0, linerest.IndexOf(" ")).Trim();
				}
				tokens[8] = linerest;
			}
			catch {
				linerest = line;
				for(int i = 0; i < 8; i++) {
					if(i == 3) tokens[i] = string.Empty; // IBM Mainframes miss this part -- no simple implementation, because the others have only 8 tokens in their listing!
					else {
						tokens[i] = linerest.Substring(0, linerest.IndexOf(" "));
						linerest = linerest.Remove(0, linerest.IndexOf(" "));
					}
					linerest = linerest.Trim();
				}
				tokens[8] = linerest;
			}
			
			if(tokens[0].StartsWith("d")) {
				isDir = true;
			}
			else if(tokens[0].StartsWith("l")) {
				isLink = true;
				isDir = true;
			}
			else {
				if(linerest.IndexOf(".") >= 0) {
					ext = linerest.Substring(linerest.IndexOf("."));
				}
			}
			
			// The result is discarded, but a non-numeric link count throws, so Parse records the
			// line as an error.
			int.Parse(tokens[1]);
			string strsize = tokens[4];
			long size;
			// An unparsable size leaves 0.
			Int64.TryParse(strsize, out size);
			month = tokens[5];
			day = tokens[6];
			
			int hour=0;
			int minute=0;
			
			//If one of sentence below is true, we know, that we have no hour and
			//we have no minute, because we have a year!
			if(tokens[7].IndexOf(":") == -1) {
				year = int.Parse(tokens[7]);
			}
			else {
				// A time instead of a year marks a recent entry; the current year is assumed and
				// corrected below.
				DateTime date = DateTime.Now;
				year = date.Year;
				hour = int.Parse(tokens[7].Substring(0, tokens[7].IndexOf(":")));
				minute = int.Parse(tokens[7].Substring(tokens[7].IndexOf(":") + 1));
			}
			string name = string.Empty;
			
			int ind;
			string destName = string.Empty;
			name = linerest;
			// a link's name may be followed by "->" and its destination, a path on the server
			// that, when relative, starts from the link's folder
			if(isLink) {
				ind = linerest.IndexOf("->");
				if(ind != -1) {
					name = linerest.Substring(0, ind - 1);
					destName = linerest.Substring(linerest.IndexOf("->") + 3);
					url = new Uri(new Uri(Path.Combine(url, name)), destName).ToString();
				}
				else {
					destName = name;
					url = Path.Combine(url, name);
				}
			}
			else url = Path.Combine(url, name);
			
			/* Test if it is current or parent listing */
			if ((name == ".") || (name == ".."))
				return null;
			
			//need to correct the year when is not provided in the listing.When the date showed is after the current date we
			//need to subtract one year from the current year.
			DateTime changed = DateTime.Parse(month + " " + day + " " + year, new CultureInfo("en-US"));
			// In March, "Nov 5 10:30" means November of last year.
			if(tokens[7].IndexOf(":") != -1 && changed.Month > DateTime.Now.Month){
				year=year-1;
			}
			
			// Rebuilt with the corrected year; entries that gave a year get midnight.
			changed = new DateTime(year, changed.Month, changed.Day, hour, minute, 0);

			Uri fileUri;

			if(!Uri.TryCreate(url, UriKind.Absolute, out fileUri)) return null; // We don't care of invalid entries that are received

			FileNode node = new FileNode();
			node.FileName = name;
			node.FileUri = fileUri;
			node.IsDirectory = isDir;
			node.FileExtension = ext;
			node.Size = size;
			node.ChangeDate = changed;
			return node;
		}
		
		/// <summary>
		/// Fixed columns, e.g. "01-15-09  03:45PM       &lt;DIR&gt;          docs": month 0-1, day
		/// 3-4, year 6-7, hour 10-11, minute 13-14, AM/PM 15-16.
		/// </summary>
		FileNode ParseWindowsListing(string line) {
			string month = line.Substring(0, 2);
			string day = line.Substring(3, 2);
			string year = line.Substring(6, 2);
			//Parse Time
			string hour = line.Substring(10, 2);
			string minutes = line.Substring(13, 2);
			string meridiem = line.Substring(15, 2);
			line = line.Substring(17).Trim();
			
			long size=0;
			bool isDir=false;
			if (line.StartsWith("<DIR>"))
			{
				isDir=true;
				size=0;
				line=line.Substring(5).Trim();
			}
			else
			{
				isDir=false;
				// The first token is the size; a failed parse leaves 0.
				long.TryParse(line.Split(new char[]{' '})[0], out size);
				
				//Cutting first part of line - Filesize - example 123 test.exe
				//first time, cut first 123 and than cut everything which is left.
				line=line.Substring(line.Split(new char[]{' '})[0].Length).Trim();
			}
			
			string filename=line; // up to the end
			
			// get date from tokens
			// "09" and "25" give 2009 and 2025, "98" gives 1998.
			year = (int.Parse(year) < 70 ? "20" : "19") + year;
			
			int ihour = 0;
			int.TryParse(hour, out ihour);
			// Converts to 24 hours: 12AM is 0, 12PM is 12, 03PM is 15.
			ihour = ihour % 12;
			if(string.Compare(meridiem, "PM", true) == 0) {
				ihour = ihour + 12;
			}
			
			string dateText = month + " " + day + " " + year;
			DateTime date;
			// A failed parse leaves DateTime.MinValue, so the node gets year 1. The listing's
			// order is the same on every machine, whatever its culture.
			DateTime.TryParseExact(dateText, "MM dd yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
			int minuteParsed;
			int.TryParse(minutes, out minuteParsed);
			
			date = new DateTime(date.Year, date.Month, date.Day, ihour, minuteParsed, 0);
			
			string path;
			
			if(TryPathCombine(currentUri.ToString(), filename, out path))
			{
				Uri fileUri;
				// A failed TryCreate still returns the node, with a null FileUri.
				Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out fileUri);

				FileInfo fileInfo;
				// FileInfo only supplies the extension; a name it rejects drops the entry.
				if(TryParseFileInfo(filename, out fileInfo))
				{
					return new FileNode()
					{
						FileName      = filename,
						FileUri       = fileUri,
						IsDirectory   = isDir,
						FileExtension = fileInfo == null ? string.Empty : fileInfo.Extension,
						ChangeDate    = date,
						Size          = size
					};
				}
			}

			return null;
		}

		bool TryPathCombine(string dir, string file, out string path)
		{
			path = null;

			try
			{
				path = Path.Combine(dir, file);
				return true;
			}
			catch
			{
				return false;
			}
		}
			
		bool TryParseFileInfo(string fileName, out FileInfo info)
		{
			info = null;
			try
			{
				info = new FileInfo(fileName);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
