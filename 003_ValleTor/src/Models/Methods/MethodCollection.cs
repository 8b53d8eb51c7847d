/*
 * Holds the channel method models and relays each item's property changes through one
 * CollectionItemPropertyChanged event, tagging the name with the item's valve number.
 * CollectionChanged attaches and detaches the item handler as items are added or removed, so items
 * added by the copy constructor or by InitializeItems are covered. DeepClone builds a new
 * collection of per-item clones, and InitializeItems fills in the default seven channels.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ValleTor.Models.Channels;
using System.Xml.Serialization;

namespace ValleTor.Models.Methods
{
    [Serializable]
    public class MethodCollection : ObservableCollection<ChannelMethodModel>
    {
        public MethodCollection()
        {
            CollectionChanged += MethodCollection_CollectionChanged;
        }

        public event PropertyChangedEventHandler CollectionItemPropertyChanged;

        /// <summary>
        /// Chaining to this() attaches the CollectionChanged handler before any items are added, so
        /// each clone is subscribed when Add runs. An empty original yields an empty collection.
        /// </summary>
        private MethodCollection(MethodCollection original) : this()
            // copy constructor for deep clone
        {
            if(original.Any() == false)
            {
                return;
            }

            foreach (var item in original)
            {
                // Each ShallowClone is a separate object, so edits to a clone do not reach the
                // original's channels.
                Add(item.ShallowClone());
            }
        }

        internal MethodCollection DeepClone()
        {
            return new MethodCollection(this);
        }

        /// <summary>
        /// Appends seven channels for valves 1 to 7 without clearing first, so a second call adds
        /// another seven.
        /// </summary>
        public void InitializeItems()
        {
            Add(new ChannelMethodModel
            {
                Name = "Diluent",
                ValveNumber = 1,
                IsEnabled = true,
                Title = "Diluent",
                InitialConcentration = 100,
                InitialConcentrationLevel = ConcentrationLevels.percent,
                TargetConcentration = 100,
                TargetConcentrationLevel = ConcentrationLevels.percent
            });
            // Channels 2 to 6 set only their initial values, so their targets keep the constructor
            // defaults until the loop below recomputes them.
            Add(new ChannelMethodModel
            {
                Name = "Channel2",
                ValveNumber = 2,
                IsEnabled = true,
                Title = "Channel2",
                InitialConcentration = 1000,
                InitialConcentrationLevel = ConcentrationLevels.ppb,
            });
            Add(new ChannelMethodModel
            {
                Name = "Channel3",
                ValveNumber = 3,
                IsEnabled = true,
                Title = "Channel3",
                InitialConcentration = 1000,
                InitialConcentrationLevel = ConcentrationLevels.ppb,
            });
            Add(new ChannelMethodModel
            {
                Name = "Channel4",
                ValveNumber = 4,
                IsEnabled = true,
                Title = "Channel4",
                InitialConcentration = 1000,
                InitialConcentrationLevel = ConcentrationLevels.ppb,
            });
            Add(new ChannelMethodModel
            {
                Name = "Channel5",
                ValveNumber = 5,
                IsEnabled = true,
                Title = "Channel5",
                InitialConcentration = 1000,
                InitialConcentrationLevel = ConcentrationLevels.ppb,
            });
            Add(new ChannelMethodModel
            {
                Name = "Re-Dilute",
                ValveNumber = 6,
                IsEnabled = true,
                Title = "Re-Dilute",
                InitialConcentration = 1000,
                InitialConcentrationLevel = ConcentrationLevels.ppb,
            });
            Add(new ChannelMethodModel
            {
                Name = "Diluent",
                ValveNumber = 7,
                IsEnabled = true,
                Title = "Diluent",
                InitialConcentration = 100,
                InitialConcentrationLevel = ConcentrationLevels.percent,
                TargetConcentration = 100,
                TargetConcentrationLevel = ConcentrationLevels.percent
            });
            // The direct call is needed because a DilutionFactor of 1 already equals the default
            // and raises no change. With a factor of 1, a 1000 ppb channel gets a target of 1000
            // ppb, while valves 1 and 7 are skipped by the valve check.
            foreach (var cm in this)
            {
                cm.ReCalculateTargetConcentration();
            }
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For example, a Title change on valve 3 is reported as "Channel3:Title".
            var propertyName = string.Format("Channel{0}:{1}", ((ChannelMethodModel) sender).ValveNumber, e.PropertyName);
            NotifyPropertyChanged(propertyName);
        }

        private void MethodCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Detaching on removal stops a removed item from still reporting through this
                // collection.
                foreach (INotifyPropertyChanged item in e.OldItems)
                    item.PropertyChanged -= item_PropertyChanged;
            }
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged item in e.NewItems)
                    item.PropertyChanged += item_PropertyChanged;
            }
        }

        /// <summary>
        ///     Notifies that the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Skips raising the event when nothing is subscribed, and every caller here passes an
            // explicit name.
            if (CollectionItemPropertyChanged != null)
            {
                CollectionItemPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
