/*
 * Supplies the properties shared by channel models: name, enabled state, valve number, and values
 * derived from the valve number, such as a display name and a color. Valves 1 and 7 are treated
 * specially: both always read as enabled, and valve 7 is displayed as number 1. Valve 1 always
 * reports the name "Diluent". CloneWithoutSubscribers lets derived models copy themselves without
 * carrying over PropertyChanged handlers.
 */
using Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Media;
using System.Reflection;
using System.Windows.Media;

namespace ValleTor.Models.Channels
{
    //ValleTor.Models.Channels.ChannelModelBase
    public class ChannelModelBase : BindableBase
    {
        #region Instance Data
        private bool _IsEnabled;
        private string _Name;
        private int _ValveNumber;
        #endregion

        #region Contruction and Destruction
        public ChannelModelBase()
        {            
        }     
        #endregion

        #region Public Properties
        /// <summary>
        /// Uses the alias, so valve 7 shows as "Channel #1". Zero or negative valve numbers give an
        /// empty string.
        /// </summary>
        public string ChannelName
        {
            get
            {
                if (ValveNumber > 0)
                {
                    return string.Format("Channel #{0}", ValveNumberAlias.ToString());
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public bool IsEnabled
        {
            get
            {
                // Valves 1 and 7 read as enabled regardless of the stored flag, and the setter
                // also stores true for them.
                if (ValveNumber == 1 || ValveNumber == 7)
                {
                    return true;
                }                 
                return _IsEnabled;
            }
            set
            {
                if (ValveNumber == 1 || ValveNumber == 7)
                {
                    value = true;
                }
                SetProperty<bool>(ref _IsEnabled, value, "IsEnabled");
            }
        }
        public string Name
        {
            get 
            {
                // Valve 1 always reads "Diluent" and ignores the setter. A name can only be stored
                // while the valve number is something else, such as 0 during an object initializer
                // that assigns Name first.
                if (ValveNumber == 1)
                {
                   return "Diluent"; 
                }

                return _Name;
            }
            set {
                if (ValveNumber != 1)
                {
                    SetProperty<string>(ref _Name, value, "Name");
                }
            }
        }
        /// <summary>
        /// A new brush is created on each read, wrapping the color chosen by ValveColorColor.
        /// </summary>
        public SolidColorBrush ValveColor
        {
            get
            {
                Color valvColor = ValveColorColor;
                var brush = new SolidColorBrush(valvColor);
                return brush;
            }
 

        }

        /// <summary>
        /// White is the default, so valves 1, 7 and any unlisted number are white. Valves 2 to 6
        /// each map to a fixed color.
        /// </summary>
        public Color ValveColorColor
        {
            get
            {
                try
                {
                    Color color = Color.FromRgb(255, 255, 255);
                    switch (ValveNumber)
                    {
                        case 2:
                            color = Color.FromRgb(255, 0, 0);
                            break;
                        case 3:
                            color = Color.FromRgb(0, 255, 0);
                            break;
                        case 4:
                            color = Color.FromRgb(0, 0, 255);
                            break;
                        case 5:
                            color = Color.FromRgb(255, 255, 0);
                            break;
                        case 6:
                            color = Color.FromRgb(120, 110, 120);
                            break;
                    }
                    return color;
                }
                catch (Exception)
                {
                    return Color.FromRgb(0, 0, 0);
                }
            }
        }
        public int ValveNumber
        {
            get { return _ValveNumber; }
            set
            {
                SetProperty<int>(ref _ValveNumber, value, "ValveNumber");
            }
        }
        /// <summary>
        /// Maps valve 7 to 1 for display; every other number passes through unchanged.
        /// </summary>
        public int ValveNumberAlias
        {
            get
            {
                if (_ValveNumber == 7)
                    return 1;
                return _ValveNumber;
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// MemberwiseClone copies fields only; the clone starts with no PropertyChanged
        /// subscribers.
        /// </summary>
        internal ChannelModelBase CloneWithoutSubscribers()
        {
            ChannelModelBase clone = (ChannelModelBase)this.MemberwiseClone();
            // With DeclaredOnly, GetFields returns only fields declared on that exact type. The
            // loop therefore climbs the base types to reach private event backing fields declared
            // in ancestors.
            for (Type t = clone.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Clearing fields of exactly this delegate type removes the PropertyChanged
                    // subscribers. Otherwise the clone would share the source's handler list and,
                    // for example, notify the collection that owns the source.
                    if (field.FieldType == typeof(PropertyChangedEventHandler))
                        field.SetValue(clone, null);
                }
            }
            return clone;
        }
        #endregion
    }
}
