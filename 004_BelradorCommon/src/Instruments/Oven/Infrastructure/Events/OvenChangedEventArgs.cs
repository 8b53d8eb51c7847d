/*
 * Payload of OvenChangedEvent: a double value tagged with an oven Id and a property name.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Events.Base;
using System.Runtime.CompilerServices;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Events
    {
    public class OvenChangedEventArgs : OvenEventArgsBase<double>
        {
        public OvenChangedEventArgs()
            { }

        /// <summary>
        /// Because propertyName is passed on explicitly, a null stays null and the base's
        /// caller-name default does not apply.
        /// </summary>
        public OvenChangedEventArgs(int id, double value, string propertyName = null, object sender = null) : base(id, value, propertyName, sender)
            { }
        }
    }
