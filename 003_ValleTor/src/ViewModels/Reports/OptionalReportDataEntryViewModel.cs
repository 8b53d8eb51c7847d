/*
 * Exposes the core's report identifier, author and comment to the UI as bindable properties. Reads
 * and writes go straight through to the shared CoreViewModel, with no local copy. Change
 * notifications come back the other way: the constructor subscribes to the core, and the handler
 * re-raises the matching names. That way bindings on this object refresh whenever the core
 * changes, including after a reset.
 */
using Belrador.MVVM.ViewModels.Base;
using ValleTor.ViewModels.Core;
using System.ComponentModel;

namespace ValleTor.ViewModels.Reports
{
    /// <summary>
    /// Optional ReportViewModel properties.
    /// </summary>
    public class OptionalReportDataEntryViewModel : BelradorViewModelBase
    {
        #region Fields

        private readonly CoreViewModel _Core;

        #endregion Fields

        #region Constructors

        public OptionalReportDataEntryViewModel()
        {
        }

        /// <summary>
        /// The subscription made here is what keeps this object's notifications in step with the
        /// core; the parameterless constructor leaves _Core unset.
        /// </summary>
        internal OptionalReportDataEntryViewModel(CoreViewModel core)
        {
            _Core = core;
            _Core.PropertyChanged += Core_PropertyChanged;
        }

        #endregion Constructors

        #region Properties

        public string Comment
        {
            get { return _Core.Comment; }
            set { _Core.Comment = value; }
        }

        public string PreparedBy
        {
            get { return _Core.PreparedBy; }
            set { _Core.PreparedBy = value; }
        }

        public string ReportId
        {
            get { return _Core.ReportId; }
            set { _Core.ReportId = value; }
        }

        #endregion Properties

        #region Methods

        private void Core_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ReportId":
                case "PreparedBy":
                case "Comment":
                    {
                        OnPropertyChanged(e.PropertyName);
                        break;
                    }

                // A reset signal names no single property, so all three pass-through properties
                // are announced and bindings reread them from the core.
                case "ReportDataEntriesReset":
                    {
                        OnPropertyChanged(() => ReportId);
                        OnPropertyChanged(() => PreparedBy);
                        OnPropertyChanged(() => Comment);
                        break;
                    }
            }
        }

        #endregion Methods
    }
}
