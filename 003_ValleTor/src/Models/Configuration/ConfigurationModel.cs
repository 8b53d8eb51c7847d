/*
 * Holds the configuration for six channels as one lazily created collection and re-raises every
 * item property change as a change on this model, so bindings to the model refresh. Channel1 to
 * Channel6 are index views into that collection. ShallowClone shares the collection with the copy,
 * while DeepClone gives the copy its own cloned collection and its own forwarding subscription.
 */
using Belrador.MVVM.Interfaces;
using Belrador.MVVM.Models;
using ValleTor.Models.Channels;
using Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ValleTor.Models.Configuration
{
    [Serializable]
    public class ConfigurationModel: BindableBase, IFileModel<ConfigurationModel>, IShallowCloneable<ConfigurationModel>
    {
        #region Construction

        public ConfigurationModel()
        {
            // Reading Collection here creates the empty collection before subscribing to it.
            Collection.CollectionItemPropertyChanged += Collection_PropertyChanged;
        }
        /// <summary>
        /// Used only by DeepClone.
        /// </summary>
        private ConfigurationModel(ConfigurationModel original)
        {
            // Assigns the field directly because Collection has no setter.
            _MyCollection = original.Collection.DeepClone();
            Collection.CollectionItemPropertyChanged += Collection_PropertyChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Excluded from XML because it only indexes Collection; Channel1 to Channel6 read indices
        /// 0 to 5 and fail if the collection holds fewer items.
        /// </summary>
        [XmlIgnore]
        public ChannelConfigurationModel Channel1 { get { return Collection[0]; } }        
        [XmlIgnore]
        public ChannelConfigurationModel Channel2 { get { return Collection[1]; } }        
        [XmlIgnore]
        public ChannelConfigurationModel Channel3 { get { return Collection[2]; } }
        [XmlIgnore]
        public ChannelConfigurationModel Channel4 { get { return Collection[3]; } }
        [XmlIgnore]
        public ChannelConfigurationModel Channel5 { get { return Collection[4]; } }
        [XmlIgnore]
        public ChannelConfigurationModel Channel6 { get { return Collection[5]; } }

        public ChannelConfigurationCollection Collection
        {
            get
            {
                if (_MyCollection == null)
                {
                    _MyCollection = new ChannelConfigurationCollection();
                }
                return _MyCollection;
            }
        }

        #endregion

        #region Methods 

        #region Interface Methods

        public void SetDefaultValues()
        {
        }

        #endregion

        #region IShallowClone Methods

        /// <summary>
        /// The copy shares the same collection object, so channel edits through either model are
        /// seen by both, and item changes are forwarded only through the original's handler.
        /// </summary>
        public ConfigurationModel ShallowClone()
        {
            return (ConfigurationModel)MemberwiseClone();
        }

        internal ConfigurationModel DeepClone()
        {
            return new ConfigurationModel(this);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Passes the item's property name through unchanged, so listeners cannot tell which
        /// channel changed.
        /// </summary>
        private void Collection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion

        #endregion

        #region Fields

        private ChannelConfigurationCollection _MyCollection;

        #endregion


    }
}
