using Prism.Events;

namespace Belrador.MVVM.Modules.ApplicationStatus.Events
{
    /// <summary>
    /// Defines a Pub\Sub event raised with an Error property change
    /// </summary>
    public class ErrorChangedEvent : PubSubEvent<ErrorChangedEventArgs>
    {
    }
}
