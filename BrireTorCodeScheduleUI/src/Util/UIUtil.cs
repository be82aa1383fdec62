/*
 * Helpers for Windows Forms that add columns to a DataGridView and fill ComboBoxes with ListItem
 * entries. Each text and image column overload builds a column and hands it to AddGridViewColumn,
 * which applies the shared settings and adds it to the grid. The combo loaders build an ArrayList
 * of ListItem, bind it as DataSource and then name "Display" and "Value" as the display and value
 * members. Those strings must match ListItem's property names for binding to work. ListItem also
 * implements IConvertible by converting its integer value.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using BrireTor.CodeSchedule.Library;

namespace BrireTor.CodeSchedule.UI.Util
{
    /// <summary>
    /// This class contains methods that can be used to support 
    /// Windows UI, but is not itself a Windows Form.
    /// </summary>
    public class UIUtil
    {

        /// <summary>
        /// Adds an empty Text Column to the Datagrid
        /// </summary>
        public static void AddGridViewTextColumn(DataGridView Grid, string DataPropertyName, string HeaderText)
        {

            DataGridViewColumn Column = new DataGridViewTextBoxColumn();
            // int.MinValue is the sentinel that makes AddGridViewColumn use fill sizing instead of
            // a percentage width.
            AddGridViewColumn(Column, Grid, DataPropertyName, HeaderText, int.MinValue, false);

        }

        /// <summary>
        /// Adds an empty Text Column to the Datagrid
        /// </summary>
        public static void AddGridViewTextColumn(DataGridView Grid, string DataPropertyName, string HeaderText, int WidthPct)
        {

            DataGridViewColumn Column = new DataGridViewTextBoxColumn();
            AddGridViewColumn(Column, Grid, DataPropertyName, HeaderText, WidthPct, false);

        }

        /// <summary>
        /// Adds an empty Text Column to the Datagrid
        /// </summary>
        public static void AddGridViewTextColumn(DataGridView Grid, string DataPropertyName, string HeaderText, int WidthPct, bool ReadOnly)
        {

            DataGridViewColumn Column = new DataGridViewTextBoxColumn();
            AddGridViewColumn(Column, Grid, DataPropertyName, HeaderText, WidthPct, ReadOnly);

        }

        /// <summary>
        /// Adds an empty Image Column to the Datagrid
        /// </summary>
        public static void AddGridViewImageColumn(DataGridView Grid, string DataPropertyName, string HeaderText, int WidthPct, bool ReadOnly)
        {

            DataGridViewColumn Column = new DataGridViewImageColumn();
            AddGridViewColumn(Column, Grid, DataPropertyName, HeaderText, WidthPct, ReadOnly);

        }

        /// <summary>
        /// Common worker for all column overloads: sets binding, header, resizing, read-only and
        /// width, then adds the column, so the column is fully set up before the grid sees it.
        /// </summary>
        public static void AddGridViewColumn(DataGridViewColumn Column, DataGridView Grid, string DataPropertyName, string HeaderText, int WidthPct, bool ReadOnly)
        {

            Column.DataPropertyName = DataPropertyName;
            Column.HeaderText = HeaderText;
            Column.Resizable = DataGridViewTriState.True;
            Column.ReadOnly = ReadOnly;

            // With the sentinel, the column shares leftover grid space. Any other value, including
            // 0 or over 100, is taken as a percentage.
            if (WidthPct == int.MinValue)
            {
                Column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            else
            {
                // The width is a percentage of the grid's width at the moment of the call and is
                // not recomputed when the grid resizes. For example, 25 percent of a 601 pixel
                // grid is 150.25, truncated to 150.
                Column.Width = (int)(Grid.Width * ((double)WidthPct / 100));
            }

            // Naming the column after its bound property lets callers look the column up by that
            // property name.
            Column.Name = DataPropertyName;

            Grid.Columns.Add(Column);

        }

        /// <summary>
        /// Load a combobox from an Enum type.
        /// </summary>
        /// <param name="ComboBoxControl">Combobox control.</param>
        /// <param name="EnumType">Enum type.</param>
        public static void LoadComboFromEnum(ComboBox ComboBoxControl, Type EnumType, bool BlankValue)
        {

            // GetNames and GetValues both return entries in the same order, so index i pairs each
            // name with its own value. Convert.ToInt32 throws OverflowException for an enum value
            // outside the int range.
            Array arrValues = Enum.GetNames(EnumType);
            Array arrNumbers = Enum.GetValues(EnumType);
            ArrayList list = new ArrayList();

            for (int i = 0; i < arrValues.Length; i++)
            {
                list.Add(new ListItem(Convert.ToString(arrValues.GetValue(i)), Convert.ToInt32(arrNumbers.GetValue(i))));
            }

            ComboBoxControl.DataSource = list;
            ComboBoxControl.DisplayMember = "Display";
            ComboBoxControl.ValueMember = "Value";

            // When BlankValue is false and there are items, selection is cleared so no entry
            // shows. No blank entry is added to the list here, unlike LoadComboNumeric.
            if (BlankValue == false && ComboBoxControl.Items.Count > 0)
            {
                ComboBoxControl.SelectedIndex = -1;
            }

        }

        /// <summary>
        /// Fills the combo with every integer from Begin to End inclusive, optionally preceded by a
        /// blank entry whose value is -1. For example, 1 to 3 with a blank gives values -1, 1, 2,
        /// 3. If Begin is greater than End, only the optional blank entry is added.
        /// </summary>
        public static void LoadComboNumeric(ComboBox ComboBoxControl, int Begin, int End, bool BlankValue)
        {

            ArrayList list = new ArrayList();

            if (BlankValue)
            {
                list.Add(new ListItem(string.Empty, -1));
            }

            for (int i = Begin; i <= End; i++)
            {
                list.Add(new ListItem(i.ToString(), i));
            }

            ComboBoxControl.DataSource = list;
            ComboBoxControl.DisplayMember = "Display";
            ComboBoxControl.ValueMember = "Value";

        }

    } // End of Class

    /// <summary>
    /// Immutable display and value pair used as a combo item. Binding reads the Display and Value
    /// properties by name.
    /// </summary>
    public class ListItem : IConvertible
    {

        private string m_Display;
        private int m_Value;

        public ListItem (string Display, int Value)
        {
            m_Display = Display;
            m_Value = Value;
        }

        public string Display
        {
          get { return m_Display; }
        }

        public int Value
        {
          get { return m_Value; }
        }


        #region "IConvertible members"

        public TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        /// <summary>
        /// Returns true whatever the stored value is, including 0.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            return true;
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            // This and the other narrowing conversions throw OverflowException when the value does
            // not fit, such as the blank entry's -1 converted to byte.
            return Convert.ToByte (m_Value);
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            // Treats the value as a UTF-16 code unit. Negative values or values above 65535 throw
            // OverflowException.
            return Convert.ToChar (m_Value);
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            return Convert.ToDateTime (m_Value);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            return Convert.ToDecimal (m_Value);
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            return m_Value;
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            return Convert.ToInt16 (m_Value);
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            return Convert.ToInt32 (m_Value);
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            return Convert.ToInt64 (m_Value);
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            return Convert.ToSByte (m_Value);
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            return Convert.ToSingle (m_Value);
        }

        /// <summary>
        /// Converts the numeric value, not the Display text.
        /// </summary>
        string IConvertible.ToString(IFormatProvider provider)
        {
            return Convert.ToString (m_Value);
        }

        /// <summary>
        /// The provider argument is not passed on. The conversion uses Convert.ChangeType's own
        /// default formatting.
        /// </summary>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            return Convert.ChangeType (m_Value, conversionType);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider)
        {
            return Convert.ToUInt16 (m_Value);
        }

        uint IConvertible.ToUInt32(IFormatProvider provider)
        {
            return Convert.ToUInt32 (m_Value);
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider)
        {
            return Convert.ToUInt64 (m_Value);
        }

        #endregion
    } // End of Class

}
