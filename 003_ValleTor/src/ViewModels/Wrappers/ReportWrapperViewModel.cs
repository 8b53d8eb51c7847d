/*
 * Turns the core's ReportViewModel into a Telerik report source that a view can display, and
 * exposes load, save and build commands plus run-state flags. Building is gated by
 * _IsReportAvailable, which becomes true only when the core announces a ReportViewModel or that
 * model raises FileLoaded; either event immediately builds the full report. A build fills the
 * chosen document's first data-source parameter with the ReportViewModel, wraps the document in an
 * InstanceReportSource and publishes it through Report. Load and Save delegate to the
 * ReportViewModel's own commands and are disabled while it is null.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Linq;
using Prism.Mvvm;
using Telerik.Reporting;
using Belrador.MVVM.Commands;
using Belrador.MVVM.ViewModels.Base;

using ValleTor.ViewModels.Core;
using ValleTor.ViewModels.Reports;
using ValleTor.Models.Reports;

namespace ValleTor.ViewModels.Wrappers
{
    /// <summary>
    /// Wrapper Contains report data
    /// </summary>
    public class ReportWrapperViewModel : BindableBase
    {
        #region - Fields -

        private CoreViewModel _CoreViewModel;

        /// <summary>
        /// Stays false outside the designer. When true, the run-state flags return false without
        /// touching the core.
        /// </summary>
        private bool _IsDesignTime;

        /// <summary>
        /// indicates if the Report view should attempt to build the report
        /// </summary>
        private bool _IsReportAvailable;

        /// <summary>
        /// Holds an InstanceReportSource once a report is built, and null until then. It is typed
        /// as object so the view can bind it.
        /// </summary>
        private object _Report;

        #endregion - Fields -

        #region - Construction and Initialization -

        /// <summary>
        /// Default constructor
        /// </summary>
        public ReportWrapperViewModel()
        {
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                _IsDesignTime = true;
            }
            else
            {
                _IsDesignTime = false;
                // Initalize has an empty body, so a non-designer instance from this constructor
                // still has no core model.
                Initalize();
            }
        }

        /// <summary>
        /// Core constructor
        /// </summary>
        /// <param name="coreViewModel">CoreViewModel for DataContext</param>
        public ReportWrapperViewModel(CoreViewModel coreViewModel)
        {
            _IsDesignTime = false;
            // Starts false even when a ReportViewModel already exists, so build requests are
            // ignored until a file is loaded or the core announces a ReportViewModel.
            _IsReportAvailable = false;

            _CoreViewModel = coreViewModel;
            _CoreViewModel.PropertyChanged += CoreViewModel_PropertyChanged;
            // The core may not have a ReportViewModel yet. In that case the hooks are attached
            // later by the ReportViewModel branch of CoreViewModel_PropertyChanged.
            if (CoreViewModel.ReportViewModel != null)
            {
                // create handlers for report content updates
                CoreViewModel.ReportViewModel.FileLoaded += ReportViewModel_FileLoaded;
                CoreViewModel.ReportViewModel.PropertyChanged += ReportViewModel_PropertyChanged;
            }

            // commands
            LoadCommand = new BelradorCommand(LoadCommandExecute, CanExecute, true);
            // All three commands share CanExecute, so they are enabled only while the core holds a
            // ReportViewModel.
            SaveCommand = new BelradorCommand(SaveCommandExecute, CanExecute, true);
            BuildReportCommand = new BelradorCommand(BuildReportCommandExecute, CanExecute, false);
        }
        #endregion - Construction and Initialization -

        #region - Properties -

        /// <summary>
        /// Command that builds the report
        /// </summary>
        public BelradorCommand BuildReportCommand
        {
            get;
            private set;
        }

        public string FileName
        {
            get
            {
                if (CoreViewModel.ReportViewModel != null)
                {
                    return CoreViewModel.ReportViewModel.FileName;
                }
                return string.Empty;
            }
        }

        public bool IsDilutionRunComplete
        {
            get { if (_IsDesignTime) return false; else return CoreViewModel.IsDilutionRunComplete; }
        }

        public bool IsDilutionRunPartial
        {
            get { if (_IsDesignTime) return false; else return CoreViewModel.IsDilutionRunPartial; }
        }

        public bool IsRunInProgress
        {
            get { if (_IsDesignTime) return false; else return CoreViewModel.IsRunInProgress; }
        }

        /// <summary>
        /// Command that loads the file
        /// </summary>
        public BelradorCommand LoadCommand
        {
            get;
            private set;
        }

        public object Report
        {
            get { return _Report; }
            private set { SetProperty(ref _Report, value); }
        }

        /// <summary>
        /// Command that saves the file
        /// </summary>
        public BelradorCommand SaveCommand
        {
            get;
            private set;
        }

        #endregion - Properties -
        #region - Property Proxies -

        /// <summary>
        /// private getter for _CoreViewModel members
        /// </summary>
        private CoreViewModel CoreViewModel
        {
            get { return _CoreViewModel; }
        }
        #endregion - Property Proxies -
        #region - Command method implementations -

        /// <summary>
        /// Returns without effect for a null parameter or before a report is available. The
        /// parameter is matched case-insensitively through ToUpper: "Report" becomes "REPORT" and
        /// builds the full report, "label" builds the label, and any other text does nothing.
        /// </summary>
        private void BuildReportCommandExecute(object commandParameterObject)
        {
            if (commandParameterObject == null)
            {
                return;
            }

            if (!_IsReportAvailable)
            {
                return;
            }

            string commandParameter = commandParameterObject.ToString().ToUpper();
            if (commandParameter.Equals("REPORT"))
            {
                UpdateReportObject(GenerateReport());
            }
            else if (commandParameter.Equals("LABEL"))
            {
                UpdateReportObject(GenerateLabel());
            }
        }

        /// <summary>
        /// The result depends on core state, so CanExecuteChanged has to be raised when
        /// ReportViewModel changes, as the core handler does for Save and Load.
        /// </summary>
        private bool CanExecute(object arg)
        {
            if (CoreViewModel.ReportViewModel == null)
            {
                return false;
            }

            return true;
        }

        #endregion - Command method implementations -

        private void CoreViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The ReportViewModel change is handled here rather than forwarded under its own name.
            // Every other name is re-raised unchanged.
            switch (e.PropertyName)
            {
                case "ReportViewModel":
                    if (CoreViewModel.ReportViewModel != null)
                    {
                        // Set before the build call below, since BuildReportCommandExecute ignores
                        // requests while this flag is false.
                        _IsReportAvailable = true;
                        
                        // create handlers for report content updates
                        CoreViewModel.ReportViewModel.FileLoaded += ReportViewModel_FileLoaded;
                        CoreViewModel.ReportViewModel.PropertyChanged += ReportViewModel_PropertyChanged;

                        BuildReportCommandExecute("Report");
                    }

                    // forward the notification
                    SaveCommand.RaiseCanExecuteChanged();
                    LoadCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged("FileName");
                    break;

                default:
                    OnPropertyChanged(e.PropertyName);
                    break;
            }
        }

        private StdsPrepLabel GenerateLabel()
        {
            StdsPrepLabel report = new StdsPrepLabel();
            // First() takes the data source's first parameter, and LINQ throws
            // InvalidOperationException if the document defines none. The ReportViewModel itself
            // is passed as the value.
            report.StdsPrepObjectDataSource.Parameters.First().Value = CoreViewModel.ReportViewModel;

            return report;
        }

        private StdsPrepReport GenerateReport()
        {
            StdsPrepReport report = new StdsPrepReport();
            // Same wiring as the label, so both documents read from the same ReportViewModel.
            report.StdsPrepObjectDataSource.Parameters.First().Value = CoreViewModel.ReportViewModel;

            return report;
        }

        private void Initalize()
        {
        }

        private void LoadCommandExecute(object arg)
        {
            // Runs the ReportViewModel's own command with a null parameter. This wrapper reacts
            // afterward only through FileLoaded and FileName notifications.
            CoreViewModel.ReportViewModel.LoadCommand.Execute(null);
        }

        private void ReportViewModel_FileLoaded(object sender, string fileName)
        {
            // Marking the report available here lets a load build the full report even when the
            // ReportViewModel existed before this wrapper was constructed.
            _IsReportAvailable = true;
            BuildReportCommandExecute("Report");

        }

        private void ReportViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only FileName is forwarded. Other ReportViewModel changes trigger neither a rebuild
            // nor a notification here.
            if (e.PropertyName.Equals("FileName"))
            {
                // forward the notification
                OnPropertyChanged(e.PropertyName);
            }
        }

        private void SaveCommandExecute(object arg)
        {
            CoreViewModel.ReportViewModel.SaveCommand.Execute(null);
        }

        /// <summary>
        /// helper to report object
        /// </summary>
        /// <typeparam name="T">a type of Telerik Report</typeparam>
        /// <param name="reportObj">the Telerik Report object</param>
        private void UpdateReportObject<T>(T reportObj) where T : Report
        {
            // A new InstanceReportSource is made per build, so the Report setter sees a different
            // reference and SetProperty raises PropertyChanged each time.
            InstanceReportSource instance = new InstanceReportSource();
            instance.ReportDocument = reportObj;
            Report = instance;
        }
    }
}
