/*
 * Holds per-valve gas configuration (concentration, units, cylinder data, dates) and a collection
 * that forwards item changes under valve-qualified names. The collection hooks each model's
 * PropertyChanged on add and unhooks it on remove. It can also produce a copy whose items are
 * memberwise clones stripped of subscribers, so edits to the copy are not forwarded by the
 * original collection. InitializeItems appends six default rows: valve 1 as the diluent at 100
 * percent, and valves 2 to 6 at 1000 ppb.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;


namespace ValleTor.Models.Channels
{
    #region ChannelConfigurationCollection
    [Serializable]

    //ValleTor.Models.Channels.ChannelConfigurationCollection
    public class ChannelConfigurationCollection : ObservableCollection<ChannelConfigurationModel>
    {
        #region Construction and Destruction

        public ChannelConfigurationCollection()
        {
            // Attached before anything is added. The copy constructor chains here through this(),
            // so cloned items get hooked to the new collection.
            CollectionChanged += new NotifyCollectionChangedEventHandler(ChannelConfigurationCollection_CollectionChanged);
        }

        /// <summary>
        /// Builds the copy item by item. An empty original yields an empty collection that already
        /// has its handler attached.
        /// </summary>
        private ChannelConfigurationCollection(ChannelConfigurationCollection original) : this()
        {
            if (!original.Any())
            {
                return;
            }
            foreach (ChannelConfigurationModel item in original)
            {
                // The clone carries no subscribers, so adding it hooks it only to this collection
                // and never to the original's forwarder.
                Add(item.ShallowClone());
            }           

        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Every item in the returned collection is a separate object whose fields are values or
        /// strings. Setting properties on the copy therefore leaves the source items unchanged.
        /// </summary>
        internal ChannelConfigurationCollection DeepClone()
        {
            return new ChannelConfigurationCollection (this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Unhooks removed items and hooks added ones, so a Replace moves the subscription from the
        /// old item to the new one.
        /// </summary>
        private void ChannelConfigurationCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (INotifyPropertyChanged item in e.OldItems)
                    item.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
            }
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                    item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// In each initializer, ValveNumber is assigned before IsEnabled and ConcentrationLevel
        /// because both setters consult it. For the diluent row this turns IsEnabled = false into
        /// true and forces the level to percent.
        /// </summary>
        public void InitializeItems()
        {
            //diluent
            Add(new ChannelConfigurationModel()
            {
                Name = "Diluent",
                ValveNumber = 1,
                IsEnabled = false,
                InitialConcentration = 100,
                ConcentrationLevel = ConcentrationLevels.percent                
            });

            Add(new ChannelConfigurationModel()
            {
                Name = "Channel2",
                ValveNumber = 2,
                IsEnabled = true,
                InitialConcentration = 1000,
                ConcentrationLevel = ConcentrationLevels.ppb                
            });
            Add(new ChannelConfigurationModel()
            {
                Name = "Channel3",
                ValveNumber = 3,
                IsEnabled = true,
                InitialConcentration = 1000,
                ConcentrationLevel = ConcentrationLevels.ppb                
            });            
            Add(new ChannelConfigurationModel()
            {
                Name = "Channel4",
                ValveNumber = 4,
                IsEnabled = true,
                InitialConcentration = 1000,
                ConcentrationLevel = ConcentrationLevels.ppb               
            });
            Add(new ChannelConfigurationModel()
            {
                Name = "Channel5",
                ValveNumber = 5,
                IsEnabled = true,
                InitialConcentration = 1000,
                ConcentrationLevel = ConcentrationLevels.ppb               
            });
            Add(new ChannelConfigurationModel()
            {
                Name = "Re-Dilute",
                ValveNumber = 6,
                IsEnabled = true,
                InitialConcentration = 1000,                
                ConcentrationLevel = ConcentrationLevels.ppb                
            });
        }

        /// <summary>
        /// Forwards the change as "Channel{valve}:{property}"; for example, valve 6 changing Notes
        /// becomes "Channel6:Notes". The cast means only ChannelConfigurationModel items may raise
        /// into this handler.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propname = string.Format("Channel{0}:{1}", ((ChannelConfigurationModel)sender).ValveNumber, e.PropertyName);
            NotifyPropertyChanged(propname);
        }
        public event PropertyChangedEventHandler CollectionItemPropertyChanged;


          /// <summary>
          /// Raises nothing when no handler is attached. Callers always pass the name, so the
          /// CallerMemberName default is not used.
          /// </summary>
          private void NotifyPropertyChanged( [CallerMemberName]string propertyName = "")
        {
            if (CollectionItemPropertyChanged != null)
            {
                CollectionItemPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

        }
        #endregion
    }
    #endregion

    #region ChannelConfigurationModel
    [Serializable]

    //ValleTor.Models.Channels.ChannelConfigurationModel
    public class ChannelConfigurationModel : ChannelModelBase
    {
        private ConcentrationLevels _ConcentrationLevel;
        private string _CylinderID;
        private DateTime _ExpirationDate;
        private double _InitialConcentration;
        private string _Notes;
        /// <summary>
        /// Starts at tick 0, but the constructor overwrites it with the current time, as it does
        /// _ExpirationDate.
        /// </summary>
        private DateTime _ImpDate = new DateTime(0);
        #region Construction and Destruction
        public ChannelConfigurationModel()
        {
            _ExpirationDate = DateTime.Now;
            _ImpDate = DateTime.Now;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// MemberwiseClone copies fields only; the clone starts with no PropertyChanged
        /// subscribers.
        /// </summary>
        internal ChannelConfigurationModel ShallowClone()
        {
            // MemberwiseClone keeps the runtime type, so this as-cast yields the clone rather than
            // null.
            return CloneWithoutSubscribers() as ChannelConfigurationModel;
        } 
        #endregion

        public ConcentrationLevels ConcentrationLevel
        {
            get { return _ConcentrationLevel; }
            set {

                // Valves 1 and 7 always store percent, whatever is assigned. The check reads
                // ValveNumber at set time, so a level assigned before the valve number is not
                // coerced.
                if (ValveNumber == 1)
                    value = ConcentrationLevels.percent;
                if (ValveNumber == 7)
                    value = ConcentrationLevels.percent;
                SetProperty<ConcentrationLevels>(ref _ConcentrationLevel, value, "ConcentrationLevel"); }
        }
        public string CylinderID
        {
            get { return _CylinderID; }
            set { SetProperty<string>(ref _CylinderID, value, "CylinderID"); }
        }
        public DateTime ExpirationDate
        {
            get { return _ExpirationDate; }
            set { SetProperty<DateTime>(ref _ExpirationDate, value, "ExpirationDate"); }
        }
        public DateTime ImpDate
        {
            get { return _ImpDate; }
            set
            {
                SetProperty<DateTime>(ref _ImpDate, value, "ImpDate");
            }
        }
        public double InitialConcentration
        {
            get { return _InitialConcentration; }
            set { SetProperty<double>(ref _InitialConcentration, value, "InitialConcentration"); }
        }
        public string InitialConcentrationReport
        {
            // Combines the value and the unit name: 1000 with ppb gives "1000 ppb". It is computed
            // on each read and raises no change notification of its own.
            get { return string.Format("{0} {1}", InitialConcentration, Enum.GetName(typeof(ConcentrationLevels), ConcentrationLevel)); }
        }
        public string Notes
        {
            get { return _Notes; }
            set { SetProperty<string>(ref _Notes, value, "Notes"); }
        }
    }
    #endregion
}
