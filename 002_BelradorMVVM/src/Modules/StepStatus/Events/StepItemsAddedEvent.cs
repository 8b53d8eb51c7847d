/*
 * Prism pub-sub event that announces a batch of StepItem objects using StepItemsAddedEventArgs.
 */
using Prism.Events;

namespace Belrador.MVVM.Modules.StepStatus.Events
{
    public class StepItemsAddedEvent : PubSubEvent<StepItemsAddedEventArgs>
    { }
}
