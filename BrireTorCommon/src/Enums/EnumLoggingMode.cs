/*
 * How much diagnostic detail the programs log: minimal or detailed.
 */
namespace BrireTor.Common.Enums
{
    public enum EnumLoggingMode
    {
        MinimalDiagnostics,
        DetailedDiagnostics
    }
}
