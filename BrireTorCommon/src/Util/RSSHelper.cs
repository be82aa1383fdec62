/*
 * Loads an RSS document into a DataSet with inferred schema and returns its "item" table,
 * optionally truncated to a row limit.
 */
using System.Data;
using System.Xml;

namespace BrireTor.Common.Util
{
    public class RSSHelper
    {
        public static DataTable GetRssFeed(string _Url, int _MaxEntries)
        {
            // A feed without items becomes an empty table, so callers never get null. Clone copies
            // only the schema.
            DataTable _OriginTable = GetRssFeed(_Url) ?? new DataTable("item");
            DataTable _ResultsTable = _OriginTable.Clone();
            int _EntriesNum = 0;
            foreach (DataRow _Row in _OriginTable.Rows)
            {
                _ResultsTable.ImportRow(_Row);
                _EntriesNum++;
                // The limit is matched by equality, so zero or a negative value never stops the
                // loop and every row is kept. For example, 5 against 12 items keeps 5.
                if (_EntriesNum == _MaxEntries) { break; }
            }
            return _ResultsTable;
        }

        public static DataTable GetRssFeed(string _Url)
        {
            using (XmlTextReader theReader = new XmlTextReader(_Url))
            {
                // With a null resolver, external references in the document are not fetched.
                theReader.XmlResolver = null;
                DataSet resultSet = new DataSet();
                resultSet.ReadXml(theReader);
                return resultSet.Tables["item"];
            }
        }
    }
}
