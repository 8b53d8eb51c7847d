/*
 * Prism pub-sub event carrying StepChangedEventArgs; StepStatusViewModelBase subscribes to it.
 */
using Belrador.MVVM.Modules.StepStatus.Models;
using Prism.Events;

namespace Belrador.MVVM.Modules.StepStatus.Events
{
    public class StepChangedEvent : PubSubEvent<StepChangedEventArgs> { }
}
