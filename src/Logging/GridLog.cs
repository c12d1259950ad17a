namespace DWLManager.Logging
{
	#region Using directives
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Text;
	using System.IO;
	using DWLManager.Core.Runtime;
	using DWLManager.Workspace.Forms;
	using DWLManager.Workspace.Configuration;
	using DWLManager.Configuration;
	using DWLManager.Startup.Resources;
	using DWLManager.Logging.Configuration;
	#endregion
	
	/// <summary>
	/// Log implementation for the DataGridView
	/// </summary>
	public sealed class GridLog : Parallel, ILog
	{
		#region Variables
		
		/// <summary>
		/// Max rows to add without disabling the grid
		/// before adding the rows
		/// </summary>
		private const int SHOW_LIMIT = 5;
		
		/// <summary>
		/// The grid view reference
		/// </summary>
		private DataGridView grid;
		/// <summary>
		/// All rows in the grid
		/// </summary>
		private List<DataGridViewRow> rows;
		/// <summary>
		/// Configuration store
		/// </summary>
		private LogOptions conf;
		/// <summary>
		/// Message count
		/// </summary>
		private int messageCount;
		
		/// <summary>
		/// Mark log to active
		/// </summary>
		private bool _active;
		#endregion
		
		#region Constructor & Destructor
		
		/// <summary>
		/// Creates new instance
		/// </summary>
		/// <param name="grid">Data grid reference</param>
		public GridLog(DataGridView grid)
		{
			conf = Config.Query<LogOptions>();
			this.grid = grid;
			rows = new List<DataGridViewRow>();
		}
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Gets or sets the value indicating the log is active
		/// If true, the data gird represents with each log.
		/// </summary>
		public bool Active
		{
			get
			{
				return _active;
			}
			set
			{
				_active = value;
				
				/* 
				 * only start filling it if it's switching state to 
				 * active
				 */
				if (value) FillGrid();
			}
		}
		
		/// <summary>
		/// Gets or sets the flag indicating the log file
		/// for saving has been closed
		/// </summary>
		public bool Closed { get; set; }
		
		#endregion
		
		#region Methods
		/// <summary>
		/// Adds new entry to the log
		/// </summary>
		/// <param name="type">Entry type</param>
		/// <param name="message">Message or resource string reference</param>
		public void AddEntry(LogEntryType type, string message, params object[] args)
		{
			// The message is looked up as a resource key before formatting, so args apply to the
			// localized text. Without args it is not formatted, so braces in a text stay as they are.
			LogEntry e = new LogEntry(type, StringTable.GetString(message, args));
			AddEntry(e);
		}
		
		/// <summary>
		/// Adds multiple entries to the log
		/// </summary>
		/// <param name="entries">Entries to add</param>
		public void AddEntries(params LogEntry[] entries)
		{
			// hide the grid

			grid.SafeExecute(
				delegate
				{
					grid.Visible = false;
				});

			foreach (LogEntry entry in entries)
			{
				AddEntry(entry);
			}

			grid.SafeExecute(
				delegate
				{
					grid.Visible = true;
				});
		}
		
		/// <summary>
		/// Adds new entry to the log from an instance of LogEntry
		/// </summary>
		/// <param name="entry">Entry to add</param>
		public void AddEntry(LogEntry entry)
		{
			string message;
			
			if (!string.IsNullOrEmpty(entry.Header))
				message = StringTable.GetString(entry.Header) + "\r\n"+StringTable.GetString(entry.Message);
			else 
				message = StringTable.GetString(entry.Message);
			
			// Options are re-read for every entry, so a changed logging mode or colours apply from
			// the next entry on. The field conf is used only by CreateCell.
			var conf = Config.Query<LogOptions>();
			
			var loggingMode = conf.LoggingMode;
			
			// these messages are not added
			if ((loggingMode == LoggingMode.Normal && entry.Type == LogEntryType.Verbose) ||
			    (loggingMode == LoggingMode.CriticalOnly && (entry.Type == LogEntryType.Information || entry.Type == LogEntryType.Verbose)))
				return;
			
			bool firstLine = true;
			// Empty entries are removed, so "\r\n" pairs and blank lines produce no rows. A
			// message made only of line breaks adds nothing and does not advance messageCount.
			string[] lines = message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			
			// process each line separetaly
			for (int idx = 0; idx < Math.Min(lines.Length, 50); idx ++)
			{
				// True only for the last line actually shown, which is capped at 50, so a 60-line
				// message still closes its frame on line 50.
				bool lastLine = (Math.Min(lines.Length, 50) - 1) == idx;
				
				string msg = lines[idx];
				DataGridViewRow row = new DataGridViewRow();
				
				// select color
				Color color = entry.Type == LogEntryType.Error ? conf.ErrorColor : entry.Type == LogEntryType.Warning ? conf.WarningColor : entry.Type == LogEntryType.Verbose ? conf.VerboseColor : entry.Type == LogEntryType.Important ? conf.ImportantColor : entry.Type == LogEntryType.Success ? conf.SuccessColor : conf.InformationColor;
				
				// The fourth argument to CreateCell is the column index, and the cell's "paint"
				// parameter gets lines.Length > 1 while its "last" parameter gets the local lastLine
				// flag. So every line of a multi-line entry is framed, and only the final shown
				// line gets a bottom border.
				row.Cells.Add(CreateCell(color, firstLine ? (++messageCount).ToString() : string.Empty, lines.Length > 1, 0, lastLine, idx == 0, !string.IsNullOrEmpty(entry.Header)));
				row.Cells.Add(CreateCell(color, firstLine ? DateTime.Now.ToString(StringTable.GetString("General.DateFormat")) : string.Empty, lines.Length > 1, 1, lastLine, idx == 0, !string.IsNullOrEmpty(entry.Header)));
				row.Cells.Add(CreateCell(color, firstLine ? DateTime.Now.ToLongTimeString() : string.Empty, lines.Length > 1, 2, lastLine, idx == 0, !string.IsNullOrEmpty(entry.Header)));
				row.Cells.Add(CreateCell(color, msg, lines.Length > 1, 3, lastLine, idx == 0, !string.IsNullOrEmpty(entry.Header)));
				rows.Add(row);
				
				// When Closed is set, rows are still kept in the list, so a later Save or FillGrid
				// includes them, but the grid is not touched.
				if (!Closed)
				{
					// add the row to the grid if the log is active and item is not there already
					grid.SafeExecute(
						delegate
						{
							// The Contains check keeps a row from being added twice when FillGrid
							// has already copied it in.
							if (Active && !grid.Rows.Contains(row))
							{
								grid.Rows.Add(row);
								if (conf.ScrollRule == LogScroll.Always || conf.ScrollRule == LogScroll.WhenEntryAdded)
								{
									if (grid.Rows.Count > 0)
										grid.FirstDisplayedScrollingRowIndex = grid.Rows.Count - 1;
								}
							}
							// Trimming happens inside the UI delegate. The grid drops its first row
							// only while this log is the one shown, since the grid then mirrors
							// rows. With MaxEntry 100, adding row 101 drops the oldest row.
							if (rows.Count > (int) Config.Query<LogOptions>().MaxEntry)
							{
								rows.RemoveAt(0);
								if (Active)
									grid.Rows.RemoveAt(0);
							}
						});
				}
				
				firstLine = false;
			}
		}
		
		/// <summary>
		/// Scrolls the grid to the end
		/// </summary>
		public void ScrollToEnd()
		{
			grid.SafeExecute(
				delegate
				{
					if (grid.Rows.Count > 0)
						grid.FirstDisplayedScrollingRowIndex = grid.Rows.Count - 1;
				});
		}
		
		/// <summary>
		/// Clears the log
		/// </summary>
		public void Clear()
		{
			// don't clear it if user doesn't want us to
			if ((Config.Query<WorkspaceOptions>().PromptDialogs & PromptDialogs.ClearLog) == PromptDialogs.ClearLog)
			{
				DialogResult result = MessageBox.Show(grid, StringTable.GetString("Log.ClearPrompt"), grid.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (result != DialogResult.Yes) return;
			}
			
			grid.SafeExecute(
				delegate
				{
					rows.Clear();
					if (!grid.IsDisposed) grid.Rows.Clear();
					// The counter is reset, so numbering restarts at 1 after a clear.
					messageCount = 0;
				});
		}
		
		/// <summary>
		/// Copies selected items to clipboard
		/// </summary>
		public void Copy()
		{
			grid.SafeExecute(
				delegate
				{
					if (!grid.IsDisposed)
					{
						if (grid.SelectedRows.Count > 0)
						{
							StringBuilder builder = new StringBuilder(grid.SelectedRows.Count * 500);
							// Selected rows are reversed before copying, so the text comes out
							// oldest first when the selection collection lists them newest first.
							foreach (DataGridViewRow row in grid.SelectedRows.OfType<DataGridViewRow>().Reverse())
							{
								builder.AppendLine(ReadRow(row));
							}
							Clipboard.SetText(builder.ToString());
						}
					}
				});
		}
		
		/// <summary>
		/// Copies all items to clipboard
		/// </summary>
		public void CopyAll()
		{
			grid.SafeExecute(
				delegate
				{
					if (!grid.IsDisposed)
					{
						StringBuilder builder = new StringBuilder(grid.Rows.Count * 500);
						foreach (DataGridViewRow row in grid.Rows) builder.AppendLine(ReadRow(row));
						Clipboard.SetText(builder.ToString());
					}
				});
		}
		
		/// <summary>
		/// Reads the row from DataGridViewRow
		/// </summary>
		/// <param name="row">DataGridViewRow instance</param>
		/// <returns>Tab separated row data</returns>
		private string ReadRow(DataGridViewRow row)
		{
			// Non-string cell values become empty fields instead of throwing.
			return string.Format("{0}\t{1}\t{2}\t{3}", row.Cells[0].Value as string, row.Cells[1].Value as string, row.Cells[2].Value as string, row.Cells[3].Value as string);
		}
		
		/// <summary>
		/// Creates cell with specified properties
		/// </summary>
		/// <param name="color">Color of the cell</param>
		/// <param name="message">Message of the log cell</param>
		/// <param name="paint">Specifies whether to paint cell borders</param>
		/// <param name="cellIndex">Index of the cell (the column)</param>
		/// <param name="last">Specifies whether it is the last line in this log block</param>
		/// <param name="first">Specifies whether it is the first line in this log logblock</param>
		/// <param name="hasHeader">Specifies whether this log block has a header which to show with block</param>
		/// <returns>Configured DataGridViewCell</returns>
		private DataGridViewBorderCell CreateCell(Color color, string message, bool paint, int cellIndex, bool last, bool first, bool hasHeader)
		{
			// Continuation lines of a block that has a header are indented four spaces in the
			// message column, so they read as the header's body.
			DataGridViewBorderCell cell = new DataGridViewBorderCell { Value = paint && !first && cellIndex == 3 && hasHeader ? "    " + message : message };
			
			if (paint)
			{
				cell.Style.BackColor = conf.MultilineBackgroundColor;
				cell.Top = DataGridViewAdvancedCellBorderStyle.None;
				cell.Left = cellIndex == 0 ? DataGridViewAdvancedCellBorderStyle.Outset : DataGridViewAdvancedCellBorderStyle.None;
				cell.Right = DataGridViewAdvancedCellBorderStyle.Outset;
				cell.Bottom = last ? DataGridViewAdvancedCellBorderStyle.Outset : DataGridViewAdvancedCellBorderStyle.None;
				// Only the header line, meaning the first line of the message column, is italic.
				if (first && cellIndex == 3 && hasHeader) cell.Style.Font = new Font(grid.DefaultCellStyle.Font, FontStyle.Italic);
			}
			else
			{
				cell.Style.BackColor = conf.BackgroundColor;

				/* 
				 * Workaround for block not shown on screen
				 */

				// Single-line entries get an outset border on all four sides.
				cell.Left = cell.Right = cell.Bottom = cell.Top = DataGridViewAdvancedCellBorderStyle.Outset;
			}
			cell.Style.ForeColor = color;
			cell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			cell.Style.WrapMode = DataGridViewTriState.False;
			
			return cell;
		}
		
		/// <summary>
		/// Reads all added entries to the log and adds them into the
		/// grid view
		/// </summary>
		private void FillGrid()
		{
			grid.SafeExecute(
				delegate
				{
					if (!Active) return;
					// Hiding the grid while adding more than SHOW_LIMIT rows avoids a repaint per
					// row. Small refills stay visible.
					if (rows.Count > SHOW_LIMIT)
					{
						grid.Visible = false;
					}
					
					// The grid is cleared first because rows holds every entry, including ones
					// already shown. Re-adding them without clearing would duplicate them.
					grid.Rows.Clear();
					if (rows.Count > 0)
					{
						for (int idx = 0; idx < rows.Count; idx ++)
						{
							grid.Rows.Add(rows[idx]);
						}
					}
					
					if (rows.Count > SHOW_LIMIT) grid.Visible = true;
				});
		}
		
		/// <summary>
		/// Saves the file using SaveHelper class
		/// </summary>
		/// <param name="type">Save type</param>
		/// <param name="file">File to save to</param>
		public void Save(LogSaveType type, FileInfo file)
		{
			// The helper is given the full rows list, not only the grid's rows, so entries hidden
			// while inactive or closed are saved too.
			SaveHelper helper = new SaveHelper(file, rows);
			grid.SafeExecute(
				delegate
				{
					helper.Save(type);
				});
		}
		
		#endregion
		}
}
