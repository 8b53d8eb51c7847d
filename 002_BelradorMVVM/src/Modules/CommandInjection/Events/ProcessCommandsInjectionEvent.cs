/*
 * Prism pub-sub event that carries ProcessCommandsInjectionEventArgs from publishers to
 * subscribers.
 */
using Prism.Events;

namespace Belrador.MVVM.Modules.CommandInjection.Events
{
    public class ProcessCommandsInjectionEvent : PubSubEvent<ProcessCommandsInjectionEventArgs>
    { }
}
