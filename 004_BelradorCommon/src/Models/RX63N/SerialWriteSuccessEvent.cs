/*
 * Defines a Prism pub-sub event that reports a completed serial write, along with its argument
 * type.
 */
using Belrador.MVVM.Events;
using Prism.Events;

namespace Belrador.Common.Models.RX63N
{
	public class SerialWriteSuccessEvent : PubSubEvent<SerialWriteSuccessEventArgs>
	{
	}
	
	public class SerialWriteSuccessEventArgs : GenericChangedEventArgs<object>
	{
		public SerialWriteSuccessEventArgs()
		{
		}

		/// <summary>
		/// Every argument defaults to null, and the factory fills in only sender.
		/// </summary>
		public SerialWriteSuccessEventArgs(object value = null, string propertyName = null, object sender = null)
			: base(value, propertyName, sender)
		{
		}
	}
}
