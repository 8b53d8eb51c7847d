/*
 * Three-state answer with Error as value 0, the default; the visibility converter shows Error as
 * Visible.
 */
namespace Belrador.Common.Enums
{
    public enum YesNoTypes
    {
        Error,
        No,
        Yes
    }
}
