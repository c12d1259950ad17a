using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DWLManager.Core.Network;
using DWLManager.Workspace.Forms;
using DWLManager.Core.Runtime;

using StringTable = DWLManager.Startup.Resources.StringTable;

namespace DWLManager.FtpManager.Presentation
{

    /// <summary>
    /// Visualizes the explorer information list.
    /// </summary>
    public sealed class Explorer : IExplorer
    {
        /// <summary>Used to store the information.</summary>
        private DataGridView dataGrid;
        /// <summary>Standard images used.</summary>
        private ImageList imageList;
        /// <summary>Used to display state information.</summary>
        private ImageList stateImageList;
        /// <summary>A label we use to display state information.</summary>
        private ToolStripLabel label;
        /// <summary>The context menu.</summary>
        private ContextMenuStrip contextMenu;

        /// <summary>
        /// imageList supplies the "folder" and "file" row icons; stateImageList supplies the
        /// "normalstate" and "errorstate" label icons.
        /// </summary>
        public Explorer(ToolStripLabel label, DataGridView dataGrid, ImageList imageList, ImageList stateImageList, ContextMenuStrip contextMenu)
        {
            this.label = label;
            this.dataGrid = dataGrid;
            this.imageList = imageList;
            this.stateImageList = stateImageList;
            this.contextMenu = contextMenu;
        }

        /// <summary>
        /// Clears all data from the explorer.
        /// </summary>
        public void Clear()
        {
            // Resets the status label as well as the rows.
            dataGrid.SafeExecute(delegate()
            {
                label.Image = stateImageList.Images["normalstate"];
                label.ToolTipText = string.Empty;
                dataGrid.Rows.Clear();
            });
        }

        /// <summary>
        /// Starts a directorylisting, used by the explorer class.
        /// </summary>
        public void StartListing(int count)
        {
            // The grid stays hidden while rows arrive one at a time and is shown again in
            // FinishListing.
            dataGrid.SafeExecute(delegate() { dataGrid.Visible = false; });
            Clear();
        }

        /// <summary>
        /// Called during the listing process to list an item found as requested.
        /// </summary>
        /// <param name="node">The node to list.</param>
        public void ListNode(FileNode node)
        {
            // Nodes arriving after the grid is gone are dropped.
            if (dataGrid != null && !dataGrid.IsDisposed && node != null)
            {
                // Invoke is synchronous, so the listing caller waits until each row is added.
                dataGrid.Invoke((MethodInvoker)delegate()
                {
                    // Every listed node clears an earlier error indication.
                    label.Image = stateImageList.Images["normalstate"];
                    label.ToolTipText = string.Empty;

                    DataGridViewRow row = new DataGridViewRow();
                    row.ContextMenuStrip = contextMenu;
                    // The "..." parent entry gets a single bold cell and no Tag, so a null Tag
                    // identifies it.
                    if (node.FileName == "...")
                        row.Cells.Add(CreateCell(node.FileName, true));
                    else
                    {
                        row.Cells.AddRange(
                            CreateImageCell(node.FileName, node.IsDirectory ? "folder" : "file"),
                            CreateCell(node.IsDirectory ? StringTable.GetString("Explorer.Directory") :
                                                        StringTable.GetString("Explorer.File"), false),
                            CreateCell((!node.IsDirectory) ? CalculateLength(node.Size) : string.Empty, false),
                            CreateCell(node.ChangeDate.ToString(), false)
                        );
                        // Keeps the node for code acting on the selected row.
                        row.Tag = node;
                    }
                    dataGrid.Rows.Add(row);
                });
            }
        }

        /// <summary>
        /// Handles an error from the list process of the filenode.
        /// </summary>
        /// <param name="error">The message of the error (if displayable)</param>
        public void ListError(string error)
        {
            // With a parent directory, a "..." row is listed even on error, so moving up stays
            // possible.
            if (FtpExplorer.Instance.HasParent)
            {
                FileNode node = new FileNode();
                node.FileName = "...";
                ListNode(node);
            }

            if (dataGrid != null && !dataGrid.IsDisposed)
            {
                dataGrid.Invoke((MethodInvoker)delegate()
                {
                    label.Image = stateImageList.Images["errorstate"];
                    // The error message is only shown as the label tooltip.
                    label.ToolTipText = error;
                });
            }
        }

        /// <summary>
        /// called when the directorylisting is completed.
        /// </summary>
        public void FinishListing()
        {
            dataGrid.SafeExecute(delegate()
            {
                dataGrid.Visible = true;
                // Rows added to an unbound grid are not re-sorted, so the current sort is applied
                // again after the listing.
                if (dataGrid.SortedColumn != null)
                    dataGrid.Sort(dataGrid.SortedColumn, (dataGrid.SortOrder != SortOrder.Ascending) ? ListSortDirection.Descending : ListSortDirection.Ascending);
            });
        }

        private DataGridViewCell CreateImageCell(string text, string imageKey)
        {
            DataGridViewIconCell<string> cell = new DataGridViewIconCell<string>();
            cell.Value = text;
            cell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
            cell.Style.WrapMode = DataGridViewTriState.True;
            cell.Image = imageList.Images[imageKey];
            return cell;
        }

        private DataGridViewCell CreateCell(string text, bool bold)
        {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = text;
            cell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
            cell.Style.WrapMode = DataGridViewTriState.True;
            if (bold)
            {
                // The bold variant is used only for the "..." row and is indented 8 px.
                cell.Style.Padding = new Padding(8, 0, 0, 0);
                cell.Style.Font = new Font(dataGrid.Font, FontStyle.Bold);
            }
            return cell;
        }

        private string CalculateLength(long value)
        {
            DataSize size = new DataSize(value);
            return size.ToString(SizeFormat.Regular);
        }
    }

}
