/*
 * Holds the diagnostic state of one named device and updates it from RX63NDiagnosticChangedEvent
 * messages received through the event aggregator. The base class delivers each message to
 * OnChangeCallBack. That method drops messages from other senders, then uses reflection to assign
 * the carried value to the property named in the message. Each property setter goes through
 * SetProperty, so a change reaches bindings as a normal notification.
 */
using Belrador.Common.Infrastructure.Events;
using Belrador.Common.Models.RX63N;
using Belrador.MVVM.ViewModels.Base;
using Prism.Events;
using System;
using System.Diagnostics;
using System.Reflection;

namespace Belrador.Common.Infrastructure.ViewModels
{
    public sealed class RX63NDiagnosticViewModel : SubViewModelBase<RX63NDiagnosticChangedEvent, RX63NDiagnosticChangedEventArgs>, IRX63NDiagnostic
    {
        /// <summary>
        /// Used only as a filter; compared against the sender's ToString().
        /// </summary>
        private readonly string _DeviceName;

        private string _DiagnosticMessage;

        private byte _FirmwareVersion;

        private bool _IsMotorBusy;

        private string _ResponseMessage;

        /// <summary>
        /// deviceName must match the text the publisher's sender produces with ToString(), or no
        /// update ever applies.
        /// </summary>
        public RX63NDiagnosticViewModel(EventAggregator eventAggregator, string deviceName)
            : base(eventAggregator, true)
        {
            _DeviceName = deviceName;
        }

        public string DiagnosticMessage
        {
            get
            {
                return _DiagnosticMessage;
            }
            private set
            {
                SetProperty(ref _DiagnosticMessage, value);
            }
        }

        public byte FirmwareVersion
        {
            get
            {
                return _FirmwareVersion;
            }
            private set
            {
                SetProperty(ref _FirmwareVersion, value);
            }
        }

        public bool IsMotorBusy
        {
            get
            {
                return _IsMotorBusy;
            }
            private set
            {
                SetProperty(ref _IsMotorBusy, value);
            }
        }

        public string ResponseMessage
        {
            get
            {
                return _ResponseMessage;
            }
            private set
            {
                SetProperty(ref _ResponseMessage, value);
            }
        }

        protected override void OnChangeCallBack(RX63NDiagnosticChangedEventArgs e)
        {
            // Messages with no sender, or from another device, are ignored. The comparison uses
            // ToString(), so a plain string sender works.
            if (e.Sender == null || e.Sender.ToString() != _DeviceName) return;

            try
            {
                // A name with no matching public property is ignored. A null name or a value of
                // the wrong type throws; the catch writes it to debug output and leaves the
                // property unchanged.
                var p = GetType().GetProperty(e.PropertyName);
                if (p != null) p.SetValue(this, e.Value);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.StackTrace);
            }
        }
    }
}
