/*
 * Payload of OvenCommunicationEvent: a boolean value tagged with an oven Id, a property name and a
 * sender.
 */
using Belrador.Common.Instruments.Oven.Infrastructure.Events.Base;
using System.Runtime.CompilerServices;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Events
    {
    public class OvenCommunicationEventArgs : OvenEventArgsBase<bool>
        {
        #region Constructors

        public OvenCommunicationEventArgs()
            { }

        /// <summary>
        /// An omitted propertyName reaches the base as null, since it is passed on explicitly.
        /// </summary>
        public OvenCommunicationEventArgs(int id, bool value, string propertyName = null, object sender = null) : base(id, value, propertyName, sender)
            { }

        #endregion Constructors
        }
    }
