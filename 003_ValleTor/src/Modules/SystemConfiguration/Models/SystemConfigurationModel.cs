/*
 * Serializable, bindable holder for global system settings, currently one flag that enables
 * sampler QA. The setter goes through SetProperty so listeners receive change notifications,
 * SetDefaultValues turns the flag off, and ShallowClone returns a member-wise copy.
 */
using System;
using System.Xml.Serialization;
using Belrador.MVVM.Models;
using ValleTor.Models;
using Prism.Mvvm;
using Belrador.MVVM.Interfaces;

namespace ValleTor.Modules.SystemConfiguration.Models
{
    /// <summary>
    /// SystemConfigurationModel (.4700.SYSCFG file)
    /// This model will contain global system configuration.
    /// </summary>
    [Serializable()]
    public class SystemConfigurationModel : BindableBase, IFileModel<SystemConfigurationModel>, IShallowCloneable<SystemConfigurationModel>, ISystemConfigurationModel
    {
        private bool _IsSamplerQAEnabled;

        public bool IsSamplerQAEnabled
        {
            get
            {
                return _IsSamplerQAEnabled;
            }
            set
            {
                SetProperty(ref _IsSamplerQAEnabled, value);
            }
        }

        /// <summary>
        /// Called when no configuration file exists yet, before the defaults are saved as the new
        /// file.
        /// </summary>
        public void SetDefaultValues()
        {
            this.IsSamplerQAEnabled = false;
        }

        public SystemConfigurationModel ShallowClone()
        {
            // MemberwiseClone copies every field, so the clone's flag is an independent bool
            // value.
            return this.MemberwiseClone() as SystemConfigurationModel;
        }
    }
}
