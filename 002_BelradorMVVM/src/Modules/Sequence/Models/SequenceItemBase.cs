/*
 * Base model for one row of a sequence: its id, name, notes, start and end times, status, error
 * and warnings. Each property raises change notification through SetProperty. Setting StartTime,
 * EndTime or Status also notifies the string properties derived from them, so bound text refreshes
 * with them. TotalRunTime is computed from the two times on every read. The class is marked for
 * serialization, and selection state is left out of XML output.
 */
using System;
using System.Xml.Serialization;
using Belrador.MVVM.Modules.Sequence.Enums;
using Belrador.MVVM.Models.Base;

namespace Belrador.MVVM.Modules.Sequence.Models
{
    [Serializable]
    public abstract class SequenceItemBase : CollectionItemBase
    {
        private DateTime? _EndTime;
        private string _Error;
        private string _Id;
        private bool _IsEnabled;
        /// <summary>
        /// Selection is view state only, and it starts out unselected.
        /// </summary>
        private bool _IsSelected = false;
        private string _Name;
        private string _Notes;
        private string _SequenceId;
        private DateTime? _StartTime;
        private SequenceStatus _Status;
        private string _Warnings;


        public DateTime? EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                if (SetProperty(ref _EndTime, value))
                {
                    // Both derived properties depend on EndTime, so views bound to them are told
                    // to re-read them.
                    OnPropertyChanged(() => EndTimeString);
                    OnPropertyChanged(() => TotalRunTime);
                }
            }
        }

        public string EndTimeString
        {
            // A null time and an unset DateTime both show as empty text instead of a date of year
            // one.
            get { return (EndTime == null || EndTime == default(DateTime)) ? string.Empty : EndTime.ToString(); }
        }

        public string Error
        {
            get
            {
                return _Error;
            }
            set
            {
                SetProperty(ref _Error, value);
            }
        }

        public string ID
        {
            get
            {
                return _Id;
            }
            set
            {
                SetProperty(ref _Id, value);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                SetProperty(ref _IsEnabled, value);
            }
        }

        /// <summary>
        /// XmlSerializer skips this property, so selection is not stored and is not restored from
        /// XML.
        /// </summary>
        [XmlIgnore]
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                SetProperty(ref _IsSelected, value);
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                SetProperty(ref _Name, value);
            }
        }

        public string Notes
        {
            get
            {
                return _Notes;
            }
            set
            {
                SetProperty(ref _Notes, value);
            }
        }

        public string SequenceID
        {
            get
            {
                return _SequenceId;
            }
            set
            {
                SetProperty(ref _SequenceId, value);
            }
        }

        public DateTime? StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                if (SetProperty(ref _StartTime, value))
                    OnPropertyChanged(() => StartTimeString);
            }
        }

        public virtual string StartTimeString
        {
            get { return (StartTime == null || StartTime == default(DateTime)) ? string.Empty : StartTime.ToString(); }
        }

        public SequenceStatus Status
        {
            get { return _Status; }
            set
            {
                if (SetProperty(ref _Status, value))
                    OnPropertyChanged(() => StatusString);
            }
        }

        public string StatusString
        {
            // Blank shows as empty text, and any other status shows as its enum member name.
            get { return _Status == SequenceStatus.Blank ? string.Empty : Enum.GetName(typeof(SequenceStatus), _Status); }
        }

        public string TotalRunTime
        {
            get
            {
                // The result is empty unless both times are set. For example, a start at 10:00 and
                // an end at 11:30 give 90 minutes, which shows as "90.00" in the current culture's
                // number format.
                if (StartTime != null && EndTime != null)
                    return ((DateTime)EndTime).Subtract((DateTime)StartTime).TotalMinutes.ToString("N2");
                else
                    return string.Empty;
            }
        }

        public string Warnings
        {
            get
            {
                return _Warnings;
            }
            set
            {
                SetProperty(ref _Warnings, value);
            }
        }

        public SequenceItemBase ShallowClone()
        {
            // MemberwiseClone copies every field, including the inherited ones. Reference-type
            // field values are shared between the original and the copy rather than duplicated.
            return (SequenceItemBase)MemberwiseClone();
        }

        public override string ToString()
        {
            // Reads the backing fields directly, and a null id or name prints as empty.
            return string.Format("ID: {0} Name: {1}", _Id, _Name);
        }
    }
}
