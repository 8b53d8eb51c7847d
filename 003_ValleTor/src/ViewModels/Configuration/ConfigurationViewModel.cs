/*
 * Edits the channel configuration file (default extension "47Config", kept in the configuration
 * folder) whose model holds a collection of channel configurations. Channel1 to Channel6 expose
 * collection items 0 to 5, and GetChannel maps a channel enum value onto those properties. The
 * constructor attaches the load, save and change handlers, then loads or creates the default file.
 * After each load, channel 1's concentration settings are forced and a change is raised for every
 * property of every channel. Any change raised outside loading and not in the ignore list marks
 * the file as needing a save.
 */
using System;
using System.Diagnostics;
using System.Windows;
using ValleTor.Models.Channels;
using ValleTor.Models.Configuration;
using Belrador.Common.SharedObjects;
using Belrador.MVVM.ViewModels;
using Belrador.MVVM.ViewModels.Base;
using ValleTor.Enums;
using System.Linq;
using Belrador.Common.Infrastructure.Events;
using System.ComponentModel;

namespace ValleTor.ViewModels.Configuration
{
    public class ConfigurationViewModel : IOViewModelBase<ConfigurationModel>, IFileViewModel<ConfigurationModel>
    {
        private ConfigurationModel _Model;

        public ConfigurationViewModel()
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Model.Collection.InitializeItems();
                return;
            }

            // Design-mode construction returned above, so file settings, model and handlers are
            // set up only at run time.
            DefaultExtension = "47Config";
            DefaultSelectedExportFormat = "47Config";
            DefaultFolder = BelradorPaths.Configuration4700;

            Model = new ConfigurationModel();

            FileLoaded += this.ConfigurationModel_FileLoaded;
            FileSaved += this.ConfigurationModel_FileSaved;
            PropertyChanged += this.ConfigurationModel_PropertyChanged;

            // Called last so that the FileLoaded handler is already attached when the default file
            // is read.
            LoadDefaultFile();
        }

        #region Properties
        /// <summary>
        /// Channel1 to Channel6 index positions 0 to 5, so the collection needs at least six items
        /// before any of them is read.
        /// </summary>
        public ChannelConfigurationModel Channel1
        {
            get
            {
                return this.Collection[0];
            }
        }

        public ChannelConfigurationModel Channel2
        {
            get
            {
                return this.Collection[1];
            }
        }

        public ChannelConfigurationModel Channel3
        {
            get
            {
                return this.Collection[2];
            }
        }

        public ChannelConfigurationModel Channel4
        {
            get
            {
                return this.Collection[3];
            }
        }

        public ChannelConfigurationModel Channel5
        {
            get
            {
                return this.Collection[4];
            }
        }

        public ChannelConfigurationModel Channel6
        {
            get
            {
                return this.Collection[5];
            }
        }

        public ChannelConfigurationCollection Collection
        {
            get
            {
                return this.Model.Collection;
            }
        }

        protected override ConfigurationModel Model
        {
            get
            {
                if (_Model == null && System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return new ConfigurationModel();
                }
                else
                {
                    return _Model;
                }
            }
            set
            {
                if (_Model != null) _Model.PropertyChanged -= this.Model_PropertyChanged;
                _Model = value;
                if (_Model != null) _Model.PropertyChanged += this.Model_PropertyChanged;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Each enum value picks one of the channel properties; any value not listed throws a plain
        /// Exception.
        /// </summary>
        public ChannelConfigurationModel GetChannel(E4700Channels channel)
        {
            switch (channel)
            {
                case E4700Channels.Channel1:
                    return this.Channel1;

                case E4700Channels.Channel2:
                    return this.Channel2;

                case E4700Channels.Channel3:
                    return this.Channel3;

                case E4700Channels.Channel4:
                    return this.Channel4;

                case E4700Channels.Channel5:
                    return this.Channel5;

                case E4700Channels.Channel6:
                    return this.Channel6;

                case E4700Channels.Channel7:
                    return this.Channel1;

                default:
                    throw new Exception("Invalid E4700Channels value provided");
            }
        }

        /// <summary>
        /// When no default file exists, the collection is initialized and saved as the new default
        /// file; any exception is only traced.
        /// </summary>
        public void LoadDefaultFile()
        {
            try
            {
                if (DoesDefaultFileExist()) { LoadDefaultExecute(null); }
                else
                {
                    Collection.InitializeItems();
                    SaveDefaultExecute(null);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public ConfigurationModel ShallowCloneOfUnderLyingModel()
        {
            return this.Model.ShallowClone();
        }

        /// <summary>
        /// Alongside the shallow copy; what each clone copies is decided by ConfigurationModel's
        /// ShallowClone and DeepClone.
        /// </summary>
        public ConfigurationModel DeepCloneOfUnderLyingModel()
        {
            return this.Model.DeepClone();
        }

        #endregion

        #region Events

        private void ConfigurationModel_FileLoaded(object sender, string fileName)
        {
            // Returns without any change if no model is set.
            if (Model == null) return;
            
            // Every load overrides whatever the file held for channel 1: its initial concentration
            // becomes 100 and its level becomes percent.
            this.Channel1.InitialConcentration = 100;
            this.Channel1.ConcentrationLevel = ConcentrationLevels.percent;
            foreach (var item in this.Collection)
            {
                foreach (var prop in item.GetType().GetProperties())
                {
                    // Names take the form "channel:property" with '#' and spaces removed from the
                    // channel name, so a name such as "Channel # 2" gives
                    // "Channel2:InitialConcentration" for that property.
                    OnPropertyChanged(string.Format("{0}:{1}", item.ChannelName.Replace("#", "").Replace(" ", ""), prop.Name));
                }
            }

            // When the file is loaded succesfully, this will set the default file to the loaded file.
            Properties.Settings.Default.DefaultConfigPath = fileName;
            // The file name is stored as the default configuration path and persisted to the
            // application settings, so a later default load reads this file.
            Properties.Settings.Default.Save();
        }

        private void ConfigurationModel_FileSaved(object sender, string fileName)
        {
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                RequireSave = false;
            }
        }

        /// <summary>
        /// Changes raised while IsFileLoading is true or named in RequiredSaveIgnoreList do not
        /// mark the file as needing a save.
        /// </summary>
        private void ConfigurationModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Set the Require save flag to true
            if (!IsFileLoading && !RequiredSaveIgnoreList.Contains(e.PropertyName))
            {
                RequireSave = true;
                FileSavedAt = string.Empty;
            }
        }

        /// <summary>
        /// Re-raises each model change under the same property name on this view model.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion

    }
}
