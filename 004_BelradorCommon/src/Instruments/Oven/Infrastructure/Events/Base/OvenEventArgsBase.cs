/*
 * Event payload base adding an integer oven Id to a changed value, its property name and sender.
 */
using Belrador.MVVM.Events;
using System.Runtime.CompilerServices;

namespace Belrador.Common.Instruments.Oven.Infrastructure.Events.Base
    {
    public class OvenEventArgsBase<TValue> : GenericChangedEventArgs<TValue>
        {
        public OvenEventArgsBase()
            { }

        /// <summary>
        /// Omitting propertyName fills in the calling member's name.
        /// </summary>
        public OvenEventArgsBase(int id, TValue value, [CallerMemberName] string propertyName = null, object sender = null) : base(value, propertyName, sender)
            {
            this.Id = id;
            }

        public int Id { get; private set; }
        }
    }
