/*
 * Stores two persisted override settings, an enable flag and a serial port number, with change
 * notification for binding. New instances start with the override disabled and port 0.
 */
using Belrador.MVVM.Interfaces;
using Belrador.MVVM.Models;
using Prism.Mvvm;
using System;

namespace ValleTor.Models.Configuration
{
    [Serializable]
    public class InstrumentOverrideModel: BindableBase, IFileModel<InstrumentOverrideModel>, IShallowCloneable<InstrumentOverrideModel>
    {
        private bool _IsUnicardOverrideEnabled;
        private byte _UnicardComport;

        public InstrumentOverrideModel()
        {
            SetDefaultValues();
        }

        public bool IsUnicardOverrideEnabled
        {
            get { return _IsUnicardOverrideEnabled; }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set { SetProperty(ref _IsUnicardOverrideEnabled, value); }
        }

        public byte UnicardComport
        {
            get { return _UnicardComport; }
            set { SetProperty(ref _UnicardComport, value); }
        }

        public void SetDefaultValues()
        {
            UnicardComport = 0;
            IsUnicardOverrideEnabled = false;
        }

        #region IShallowCloneabl Methods

        /// <summary>
        /// Both settings are value types, so the copy holds its own values and later changes to one
        /// do not affect the other.
        /// </summary>
        public InstrumentOverrideModel ShallowClone()
        {
            return (InstrumentOverrideModel)MemberwiseClone();
        }

        #endregion

    }
}
