/*
 * Defines an abstract, serializable sequence step holding a name, IDs, notes, status, error and
 * warning text, and optional start and end times. Each setter raises change notices through
 * SetProperty. The start, end and status setters also raise notices for the display strings
 * computed from those fields.
 */
using Belrador.Common.Infrastructure.Enums;
using Belrador.MVVM.Models.Base;
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Belrador.Common.Modules.Sequence.Models
{
    [Obsolete("Use namespace Belrador.MVVM.Modules.Sequence.Models.SequenceItemBase")]
    [Serializable]
    public abstract class SequenceItemBase:CollectionItemBase
    {
        #region Fields

        private DateTime? _EndTime;
        private string _Error;
        private string _Id;
        private bool _IsEnabled;

        private bool _IsSelected;

        private string _Name;
        private string _Notes;
        private SequenceStatus _Status;
        private string _Warnings;
        private string _SequenceId;
        private DateTime? _StartTime;

        #endregion Fields

        #region Properties

        public DateTime? EndTime
        {
            get { return _EndTime; }
            set
            {
                // SetProperty returns true only when the value actually changed, so the dependent
                // notices fire only then; TotalRunTime is refreshed here because it reads EndTime.
                if (SetProperty(ref _EndTime, value))
                {
                    OnPropertyChanged(() => EndTimeString);
                    OnPropertyChanged(() => TotalRunTime);
                }
            }
        }

        public string EndTimeString
        {
            // Null and DateTime.MinValue, the default, both show as empty text; any other value
            // goes through DateTime.ToString with the current culture.
            get { return _EndTime == null || _EndTime == default(DateTime) ? string.Empty : _EndTime.ToString(); }
        }

        public string Error
        {
            get { return _Error; }
            set { SetProperty(ref _Error, value); }
        }

        public string ID
        {
            get { return _Id; }
            set { SetProperty(ref _Id, value); }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        /// <summary>
        /// XmlSerializer leaves this out, so selection is not saved or restored with the item.
        /// </summary>
        [XmlIgnore]
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { SetProperty(ref _IsSelected, value); }
        }

        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        public string Notes
        {
            get { return _Notes; }
            set { SetProperty(ref _Notes, value); }
        }

        public string SequenceID
        {
            get { return _SequenceId; }
            set { SetProperty(ref _SequenceId, value); }
        }

        public DateTime? StartTime
        {
            get { return _StartTime; }
            set
            {
                if (SetProperty(ref _StartTime, value))
                    OnPropertyChanged(() => StartTimeString);
            }
        }

        /// <summary>
        /// Virtual so derived items can change the format; it keeps the same empty-text rule as
        /// EndTimeString.
        /// </summary>
        public virtual string StartTimeString
        {
            get { return _StartTime == null || _StartTime == default(DateTime) ? string.Empty : _StartTime.ToString(); }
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
            get
            {
                // Blank shows as empty text; other statuses show their enum member name, and
                // Enum.GetName gives null for a value with no defined member.
                if (_Status == SequenceStatus.Blank)
                    return string.Empty;
                else
                    return Enum.GetName(typeof(SequenceStatus), _Status);
            }
        }

        public string TotalRunTime
        {
            get
            {
                // Needs both times. The result is elapsed minutes with two decimals, so start
                // 10:00 and end 11:30 give "90.00"; an end before the start gives a negative
                // value.
                if (StartTime.HasValue && EndTime.HasValue)
                    return EndTime.Value.Subtract(StartTime.Value).TotalMinutes.ToString("N2");
                else
                    return string.Empty;
            }
        }

        public string Warnings
        {
            get { return _Warnings; }
            set { SetProperty(ref _Warnings, value); }
        }

        #endregion Properties

        #region Methods

        public SequenceItemBase ShallowClone()
        {
            // MemberwiseClone copies every field, base-class fields included, so reference-typed
            // fields are shared by the original and the clone.
            return (SequenceItemBase)this.MemberwiseClone();
        }

        public override string ToString()
        {
            // Reads the backing fields directly; a null ID or name formats as empty text.
            return string.Format("ID: {0} Name: {1}", _Id, _Name);
        }

        #endregion Methods
    }
}
