using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using DWLManager.Startup.Resources;

namespace DWLManager.Logging
{
    /// <summary>
    /// Provides a mechanism for save logs.
    /// </summary>
	internal sealed class SaveHelper
	{
		#region Members

		private FileInfo file;
		private IEnumerable<DataGridViewRow> rows;
		/// <summary>
		/// Carries state between calls. It is true while an HTML cell for continuation lines is
		/// still open.
		/// </summary>
		private bool lastLong = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SaveHelper"/> class.
		/// </summary>
		/// <param name="file">The file to save.</param>
		/// <param name="rows">An <see cref="IEnumerable&lt;DataGridViewRow&gt;"/> that contains all the <see cref="DataGridView"/> rows.</param>
		public SaveHelper(FileInfo file, IEnumerable<DataGridViewRow> rows)
		{
			this.file = file;
			this.rows = rows;
		}

		#endregion



		/// <summary>
		/// Saves the data.
		/// </summary>
		/// <param name="type">The <see cref="LogSaveType"/>.</param>
		public void Save(LogSaveType type)
		{
		    WriteCallBack callBack = null;
			switch (type)
			{
				case LogSaveType.Csv: callBack = WriteCsv; break;
				case LogSaveType.Html: callBack = WriteHtml; break;
				case LogSaveType.Tab:
				default: callBack = WriteTab; break;
			}
			SaveText(callBack);
		}

		private void SaveText(WriteCallBack callBack)
		{
			StringBuilder sb = new StringBuilder();

			// The callback protocol is: a null row without finish for the header, then each row,
			// then a null row with finish for the footer. Only WriteHtml writes anything for the
			// null calls.
			callBack(null, sb, false);
			// file.Create truncates an existing file. The whole text is built in memory and
			// written in one go.
			using (StreamWriter sw = new StreamWriter(file.Create()))
			{
				foreach (DataGridViewRow tr in rows)
					callBack(tr, sb, false);
				callBack(null, sb, true);

				sw.Write(sb.ToString());
			}
		}

		private void WriteCsv(DataGridViewRow tr, StringBuilder sb, bool finish)
		{
			// Cells 0 to 3 hold number, date, time and message. A null message cell throws at
			// TrimStart.
			if (tr != null)
				sb.AppendFormat("\"{0}\";\"{1}\";\"{2}\";\"{3}\"\r\n", tr.Cells[0].Value as string, tr.Cells[1].Value as string, tr.Cells[2].Value as string, (tr.Cells[3].Value as string).TrimStart());
		}

        private void WriteTab(DataGridViewRow tr, StringBuilder sb, bool finish)
		{
			if (tr != null)
				sb.AppendFormat("{0}\t{1}\t{2}\t{3}\r\n", tr.Cells[0].Value as string, tr.Cells[1].Value as string, tr.Cells[2].Value as string, (tr.Cells[3].Value as string).TrimStart());
		}

	    private void WriteHtml(DataGridViewRow tr, StringBuilder sb, bool finish)
		{
			if (tr == null && !finish)
				sb.AppendFormat("<html><body><table border=1><tr><th>{0}</th><th>{1}</th><th>{2}</th><th>{3}</th></tr>", 
					StringTable.GetString("Log.Number"), 
					StringTable.GetString("Log.Date"), 
					StringTable.GetString("Log.Time"), 
					StringTable.GetString("Log.Message"));
			else if (tr == null && finish)
				sb.Append(lastLong ? "</td></tr></table></body></html>" : "</table></body></html>");
			else
			{
				string number = tr.Cells[0].Value as string;
				string message = WebUtility.HtmlEncode((tr.Cells[3].Value as string).TrimStart());
				
				// A row with an empty number continues the previous message. The first such row
				// opens a row with three empty columns and a cell, and later ones append to that
				// same cell. For example, rows "5", "", "" produce one table row followed by one
				// cell holding two lines.
				if (string.IsNullOrEmpty(number) && !lastLong)
				{
					lastLong = true;
					sb.AppendFormat("<tr><td colspan=3>&nbsp;</td><td>{0}<br>\r\n", message);
				}
				else if (string.IsNullOrEmpty(number) && lastLong)
					sb.AppendFormat("{0}<br>", message);
				else
				{
					// A numbered row first closes any continuation cell that is still open.
					if (lastLong)
						sb.Append("</td></tr>");

					sb.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>\r\n", number, tr.Cells[1].Value as string, tr.Cells[2].Value as string, message);
					lastLong = false;
				}
			}
		}
	}
}
