/*
 * Serializable log model that holds a dilution identifier with change notification. It also
 * exposes the clone and default-value members its file-model interfaces require.
 */
using Belrador.MVVM.Interfaces;
using Belrador.MVVM.Models;
using Prism.Mvvm;
using System;

namespace ValleTor.Models.SystemLog
{
    //ValleTor.Models.SystemLog.SystemLog
    [Serializable]
    public class SystemLog : BindableBase, IFileModel<SystemLog>, IShallowCloneable<SystemLog>, ISystemLog
    {
        private long _DilutionId;
        public long DilutionId
        {
            get { return _DilutionId; }
            set { SetProperty<long>(ref _DilutionId, value, "DilutionId"); }
        }

        #region Methods
        public SystemLog ShallowClone()
        {
            return null;
        }

        public void SetDefaultValues()
        {

        }
        #endregion
    }
}
