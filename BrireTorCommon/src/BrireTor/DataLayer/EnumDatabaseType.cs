/*
 * Defines an enum whose four members name kinds of database or data source.
 */
using System.ServiceProcess;
using System.Runtime;
using System.Web;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace BrireTor.DataLayer
{
    #region Enums
   
    /// <summary>
    /// Members get implicit values 0 to 3 in declaration order, so reordering them changes their
    /// numbers.
    /// </summary>
    public enum EnumDatabaseType
    {
        OLEDB,
        SQL,
        Oracle,
        SOAAPI
    }

    #endregion
}
