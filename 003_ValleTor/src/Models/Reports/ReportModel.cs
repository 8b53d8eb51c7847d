/*
 * Holds the metadata shown with a report: identifiers, preparer, comment, canister size, start
 * time and total duration, plus references to the configuration and method models it describes.
 * Each property raises a change notification only when its value differs. The constructor fills in
 * placeholder text and defaults. The duration strings are filled from TotalDuration only during
 * construction; this class does not update them when TotalDuration changes later.
 */
using Belrador.Common.Extensions;
using Belrador.Common.Infrastructure.Enums;
using ValleTor.Models.Configuration;
using ValleTor.Models.Methods;
using Prism.Mvvm;
using System;

namespace ValleTor.Models.Reports
{
    public class ReportModel : BindableBase, IReportModel
    {
        private string _CanisterId;
        private double _CanisterSizeCC;
        private string _Comment;
        /// <summary>
        /// Holds a reference to the configuration model; it stays null until assigned, since
        /// Initialize does not set it.
        /// </summary>
        private ConfigurationModel _ConfigurationModel;
        private long _DilutionId;
        /// <summary>
        /// Like ConfigurationModel, null until assigned.
        /// </summary>
        private MethodModel _MethodModel;
        private string _PreparedBy;
        private string _ReportId;
        /// <summary>
        /// Nullable, though Initialize sets it to the local time of construction.
        /// </summary>
        private DateTime? _StartTime;
        private TimeSpan _TotalDuration;
        private string _TotalDurationHours;
        private string _TotalDurationMinutes;
        private string _TotalDurationSeconds;

        public ReportModel()
        {
            Initialize();
        }

        public string CanisterId
        {
            get => _CanisterId;
            set => SetProperty(ref _CanisterId, value);
        }

        public double CanisterSizeCC
        {
            get => _CanisterSizeCC;
            set => SetProperty(ref _CanisterSizeCC, value);
        }

        public string Comment
        {
            get => _Comment;
            set => SetProperty(ref _Comment, value);
        }

        public ConfigurationModel ConfigurationModel
        {
            get => _ConfigurationModel;
            set => SetProperty(ref _ConfigurationModel, value);
        }

        public long DilutionId
        {
            get => _DilutionId;
            set => SetProperty(ref _DilutionId, value);
        }

        public MethodModel MethodModel
        {
            get => _MethodModel;
            set => SetProperty(ref _MethodModel, value);
        }

        public string PreparedBy
        {
            get => _PreparedBy;
            set => SetProperty(ref _PreparedBy, value);
        }

        public string ReportId
        {
            get => _ReportId;
            set => SetProperty(ref _ReportId, value);
        }

        public DateTime? StartTime
        {
            get => _StartTime;
            set => SetProperty(ref _StartTime, value);
        }

        public TimeSpan TotalDuration
        {
            get => _TotalDuration;
            set => SetProperty(ref _TotalDuration, value);
        }

        public string TotalDurationHours
        {
            get => _TotalDurationHours;
            set => SetProperty(ref _TotalDurationHours, value);
        }

        public string TotalDurationMinutes
        {
            get => _TotalDurationMinutes;
            set => SetProperty(ref _TotalDurationMinutes, value);
        }

        public string TotalDurationSeconds
        {
            get => _TotalDurationSeconds;
            set => SetProperty(ref _TotalDurationSeconds, value);
        }

        /// <summary>
        /// Placeholders: a zero duration with "0" for each part, fixed text for the ids, preparer
        /// and comment, DilutionId 0, and the canister size taken from GetMaskedVolumeML of
        /// VolumeTypes.CCM05L.
        /// </summary>
        private void Initialize()
        {
            TotalDuration = new TimeSpan(0, 0, 0);
            // Hours, Minutes and Seconds are components of the span, not totals; for a zero span
            // each is "0".
            TotalDurationHours = TotalDuration.Hours.ToString();
            TotalDurationMinutes = TotalDuration.Minutes.ToString();
            TotalDurationSeconds = TotalDuration.Seconds.ToString();
            StartTime = DateTime.Now;
            ReportId = "No Report ID";
            PreparedBy = "Not Specified";
            CanisterId = "No Canister ID";
            DilutionId = 0;
            CanisterSizeCC = VolumeTypes.CCM05L.GetMaskedVolumeML();
            Comment = "No Comment";
        }
    }
}
