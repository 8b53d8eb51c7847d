/*
 * Holds per-valve flow calibration values and a collection that relays any item's property change
 * as one named event. The collection hooks each model's PropertyChanged as items are added and
 * unhooks it as they are removed. It then republishes the change through
 * CollectionItemPropertyChanged, under a name built from the valve number and the property.
 * InitializeItems appends six default rows, valves 1 to 6, so calling it on a collection that
 * already has rows adds six more.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace ValleTor.Models.Channels
{
    #region ChannelCalibrationCollection
    /// <summary>
    /// Collection of calibration rows whose item edits surface through
    /// CollectionItemPropertyChanged rather than through the collection's own PropertyChanged.
    /// </summary>
    [Serializable]

    //ValleTor.Models.Channels.ChannelCalibrationCollection
    public class ChannelCalibrationCollection : ObservableCollection<ChannelCalibrationModel>
    {
        #region Construction and Destruction

        public ChannelCalibrationCollection()
        {
            // Registered before any item can be added, so every item that later enters the
            // collection gets its PropertyChanged forwarded.
            CollectionChanged += new NotifyCollectionChangedEventHandler(ChannelCalibrationCollection_CollectionChanged);
        }
        #endregion


        #region Events

        /// <summary>
        /// Detaches the forwarder from removed items and attaches it to added ones. A Replace
        /// carries both lists, so the subscription moves from the old item to the new one.
        /// </summary>
        private void ChannelCalibrationCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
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
        /// Appends six default rows for valves 1 to 6. The diluent row on valve 1 gets flows of
        /// 150/95/85/75, and every other row gets 90/80/70/50.
        /// </summary>
        public void InitializeItems()
        {
            //diluent
            Add(new ChannelCalibrationModel()
            {
                Name = "Diluent",
                ValveNumber = 1,
                HighFlow=150,
                MediumFlow=95,
                SlowFlow=85,
                TrickleFlow=75
            });
            Add(new ChannelCalibrationModel()
            {
                Name = "Channel2",
                ValveNumber = 2,
                HighFlow = 90,
                MediumFlow = 80,
                SlowFlow = 70,
                TrickleFlow = 50
            });
            Add(new ChannelCalibrationModel()
            {
                Name = "Channel3",
                ValveNumber = 3,
                HighFlow = 90,
                MediumFlow = 80,
                SlowFlow = 70,
                TrickleFlow = 50
            });            
            Add(new ChannelCalibrationModel()
            {
                Name = "Channel4",
                ValveNumber = 4,
                HighFlow = 90,
                MediumFlow = 80,
                SlowFlow = 70,
                TrickleFlow = 50
            });
            Add(new ChannelCalibrationModel()
            {
                Name = "Channel5",
                ValveNumber = 5,
                HighFlow = 90,
                MediumFlow = 80,
                SlowFlow = 70,
                TrickleFlow = 50
            });
            Add(new ChannelCalibrationModel()
            {
                Name = "Re-Dilute",
                ValveNumber = 6,
                HighFlow = 90,
                MediumFlow = 80,
                SlowFlow = 70,
                TrickleFlow = 50
            });

        }

        /// <summary>
        /// Renames the item's change with its valve: valve 3 changing HighFlow is raised as
        /// "Channel3:HighFlow". The cast means only ChannelCalibrationModel items may raise into
        /// this handler.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propname = string.Format("Channel{0}:{1}", ((ChannelCalibrationModel)sender).ValveNumber, e.PropertyName);
            NotifyPropertyChanged(propname);
        }
        public event PropertyChangedEventHandler CollectionItemPropertyChanged;


        /// <summary>
        /// The name is always passed explicitly here, so the CallerMemberName default is never
        /// used. Nothing is raised when no handler is attached.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (CollectionItemPropertyChanged != null)
            {
                CollectionItemPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
    #endregion

    #region ChannelCalibrationModel
    [Serializable]

    //ValleTor.Models.Channels.ChannelCalibrationModel
    public class ChannelCalibrationModel : ChannelModelBase
    {
        #region Instance Data
        /// <summary>
        /// Each flow level is a byte, so values are confined to 0..255.
        /// </summary>
        private byte _HighFlow;
        private byte _MediumFlow;
        private byte _SlowFlow;
        private byte _TrickleFlow;
        #endregion

        #region Contruction and Destruction
        public ChannelCalibrationModel()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Each setter goes through SetProperty, which raises PropertyChanged only when the value
        /// actually changes. That event is what the owning collection forwards.
        /// </summary>
        public byte HighFlow
        {
            get { return _HighFlow; }
            set { SetProperty<byte>(ref _HighFlow, value, "HighFlow"); }
        }
        public byte MediumFlow
        {
            get { return _MediumFlow; }
            set { SetProperty<byte>(ref _MediumFlow, value, "MediumFlow"); }
        }
        public byte SlowFlow
        {
            get { return _SlowFlow; }
            set { SetProperty<byte>(ref _SlowFlow, value, "SlowFlow"); }
        }
        public byte TrickleFlow
        {
            get { return _TrickleFlow; }
            set { SetProperty<byte>(ref _TrickleFlow, value, "TrickleFlow"); }
        }

        #endregion
    }
    #endregion
}
