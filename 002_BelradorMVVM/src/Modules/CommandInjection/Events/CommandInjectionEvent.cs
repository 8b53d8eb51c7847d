using Prism.Events;

namespace Belrador.MVVM.Modules.CommandInjection.Events
{
    /// <summary>
    /// Prism event used to pass a BelradorCommand between screens.
    /// </summary>
    public class CommandInjectionEvent : PubSubEvent<CommandInjectionEventArgs>
    { }
}
