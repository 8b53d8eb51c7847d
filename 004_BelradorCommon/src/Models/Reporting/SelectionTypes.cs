/*
 * Report selection modes; None is the default value 0.
 */
namespace Belrador.Common.Models.Reporting
{
    public enum SelectionTypes
    {
        None,
        All,
        InjectTime,
        StartTime
    }
}
