// Stand-in for CSLA .NET's SafeDataReader (CSLA .NET is served by no registry here).
// Reads a column by name and gives "", 0, false or DateTime.MinValue for NULL.
using System;
using System.Data;

namespace Csla.Data
{
    /// <summary>
    /// Unlike CSLA .NET's SafeDataReader, this class does not implement IDataReader and reads
    /// columns only by name, never by ordinal.
    /// </summary>
    public class SafeDataReader : IDisposable
    {
        private readonly IDataReader _DataReader;

        public SafeDataReader(IDataReader dataReader)
        {
            _DataReader = dataReader;
        }

        public bool Read()
        {
            return _DataReader.Read();
        }

        public void Close()
        {
            _DataReader.Close();
        }

        public void Dispose()
        {
            _DataReader.Dispose();
        }

        private object GetValue(string name)
        {
            object value = _DataReader.GetValue(_DataReader.GetOrdinal(name));
            return value == DBNull.Value ? null : value;
        }

        public string GetString(string name)
        {
            object value = GetValue(name);
            return value == null ? string.Empty : Convert.ToString(value);
        }

        public int GetInt32(string name)
        {
            return Convert.ToInt32(GetValue(name));
        }

        public byte GetByte(string name)
        {
            return Convert.ToByte(GetValue(name));
        }

        public bool GetBoolean(string name)
        {
            return Convert.ToBoolean(GetValue(name));
        }

        public DateTime GetDateTime(string name)
        {
            object value = GetValue(name);
            return value == null ? DateTime.MinValue : Convert.ToDateTime(value);
        }
    }
}
