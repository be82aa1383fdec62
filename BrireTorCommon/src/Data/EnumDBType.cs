/*
 * Database kinds a connection can target; only SQL Server is listed.
 */
namespace BrireTor.Common.Data
{
    public enum EnumDBType
    {
        SQLServer
    }
}
