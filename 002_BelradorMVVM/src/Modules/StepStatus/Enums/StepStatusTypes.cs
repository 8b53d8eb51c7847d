/*
 * Lists the two status kinds a step item can report.
 */
namespace Belrador.MVVM.Modules.StepStatus.Enums
{
    public enum StepStatusTypes
    {
        Visible,
        Running,
    }
}
