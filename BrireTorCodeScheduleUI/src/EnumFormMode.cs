/*
 * Names two form modes, adding or editing, as enum values.
 */
namespace BrireTor.CodeSchedule.UI
{
    internal enum EnumFormMode
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches neither member.
        /// </summary>
        Add = 1,
        Edit = 2
    }
}
