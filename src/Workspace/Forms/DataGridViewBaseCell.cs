/*
 * Base for typed grid cells: SetValue keeps a copy of each stored value converted to T, and
 * GetTextColor compares that copy with DefaultValue and WarningValue to pick gray or red text.
 * Paint draws only the grid line, and GetPreferredSize measures the value as text, so subclasses
 * paint the content themselves and then call this Paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// A base class to derive from.
    /// </summary>
    /// <typeparam name="T">The type that will be displayed.</typeparam>
    public abstract class DataGridViewBaseCell<T> : DataGridViewCell
    {

        #region constructor

        protected DataGridViewBaseCell() { }

        #endregion

        #region properties

        /// <summary>
        /// Set by SetValue; default(T) when the stored value can't be converted to T.
        /// </summary>
        public T CurrentValue { set; get; }

        public T DefaultValue { set; get; }

        public T WarningValue { set; get; }

        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }

        #endregion

        #region methods

        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            // Uses the raw Value, not FormatValue, so a subclass with custom text is still sized
            // from its value. Example: text 13 pixels high gives a preferred height of 17.
            Size preferedSize = TextRenderer.MeasureText(Convert.ToString(Value), cellStyle.Font);
            preferedSize.Height += 4;
            return preferedSize;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The rectangle is moved one pixel up and left so that neighbouring cells share a
            // single line.
            if (OwningRow.DataGridView.CellBorderStyle != DataGridViewCellBorderStyle.None)
                graphics.DrawRectangle(
                    SystemPens.ControlDark,
                    cellBounds.X - 1,
                    cellBounds.Y - 1,
                    cellBounds.Width,
                    cellBounds.Height);
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            bool success = base.SetValue(rowIndex, value);

            if (success)
            {
                try
                {
                    // Example: with T as int, "42" gives 42, and "abc" throws, so the catch falls
                    // back to 0.
                    CurrentValue = (T)Convert.ChangeType(value, typeof(T));
                }
                catch (Exception)
                {
                    CurrentValue = default(T);
                }
            }

            return success;
        }

        /// <summary>
        /// Order decides ties: selection wins first, and when DefaultValue equals WarningValue,
        /// gray wins over red.
        /// </summary>
        protected virtual Color GetTextColor(DataGridViewElementStates cellState)
        {
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                return SystemColors.HighlightText;
            else if (object.Equals(CurrentValue, DefaultValue))
                return Color.Gray;
            else if (object.Equals(CurrentValue, WarningValue))
                return Color.Red;
            else
                return SystemColors.ControlText;
        }

        protected Brush GetBackgroundBrush(DataGridViewElementStates cellState)
        {
            if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                return SystemBrushes.Highlight;
            else
                return SystemBrushes.Window;
        }

        protected virtual string FormatValue(object value)
        {
            return Convert.ToString(value);
        }

        #endregion

    }

}
