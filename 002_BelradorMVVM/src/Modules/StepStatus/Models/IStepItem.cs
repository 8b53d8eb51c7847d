/*
 * Describes a displayable step: its identifier, description, foreground brush and status.
 */
using System.Windows.Media;
using Belrador.MVVM.Modules.StepStatus.Enums;

namespace Belrador.MVVM.Modules.StepStatus.Models
{
    public interface IStepItem
    {
        string Description { get; }
        Brush Foreground { get; }
        string Id { get; }
        StepStatusTypes Status { get; }
    }
}
