/*
 * Holds one ReportModel and exposes its fields as properties that read and write straight through
 * to it, relaying each model change notification under the same name. Setting Model moves the
 * PropertyChanged subscription from the old model to the new one, so only the current model feeds
 * this object's notifications. Initialize fixes the file extension, export format and folder, and
 * creates a fresh model carrying the configuration. SaveCachedReport builds a path from the
 * folder, CachedFileName and extension and hands it to SaveToPath.
 */
using Belrador.MVVM.ViewModels.Base;
using ValleTor.Models.Configuration;
using ValleTor.Models.Methods;
using ValleTor.Models.Reports;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace ValleTor.ViewModels.Reports
{
    /// <summary>
    /// Primary ReportViewModel class used to create, save, load Reports.
    /// </summary>
    public class ReportViewModel : IOViewModelBase<ReportModel>, IReportModel
    {
        #region Fields

        /// <summary>
        /// Base file name used by SaveCachedReport; it is held here rather than in the model, and
        /// the property is excluded from XML serialization.
        /// </summary>
        private string _CachedFileName;
        private ReportModel _Model;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// In design time Initialize is skipped, leaving _Model null so the Model getter supplies a
        /// placeholder instead.
        /// </summary>
        public ReportViewModel() : base((EventAggregator)null, (string)null, (string)null, false)
        {
            if (!IsDesignTime)
            {
                Initialize(null);
            }
        }

        public ReportViewModel(ConfigurationModel configurationModel) : base((EventAggregator)null, (string)null, (string)null, false)
        {
            Initialize(configurationModel);
        }

        #endregion Constructors

        #region Properties

        [XmlIgnore]
        public string CachedFileName
        {
            get { return _CachedFileName; }
            set { SetProperty(ref _CachedFileName, value); }
        }

        public string CanisterId
        {
            get { return Model.CanisterId; }
            set { Model.CanisterId = value; }
        }

        public double CanisterSizeCC
        {
            get { return Model.CanisterSizeCC; }
            set { Model.CanisterSizeCC = value; }
        }

        public long DilutionId
        {
            get { return Model.DilutionId; }
            set { Model.DilutionId = value; }
        }

        public string Comment
        {
            get { return Model.Comment; }
            set { Model.Comment = value; }
        }

        /// <summary>
        /// Read-only here: the configuration is attached to the model once, in Initialize.
        /// </summary>
        public ConfigurationModel ConfigurationModel
        {
            get { return Model.ConfigurationModel; }
        }

        public MethodModel MethodModel
        {
            get { return Model.MethodModel; }
            set { Model.MethodModel = value; }
        }

        public string PreparedBy
        {
            get { return Model.PreparedBy; }
            set { Model.PreparedBy = value; }
        }

        public string ReportId
        {
            get { return Model.ReportId; }
            set { Model.ReportId = value; }
        }

        public DateTime? StartTime
        {
            get { return Model.StartTime; }
            set { Model.StartTime = value; }
        }

        public TimeSpan TotalDuration
        {
            get { return Model.TotalDuration; }
            set { Model.TotalDuration = value; }
        }

        public string TotalDurationHours
        {
            get { return Model.TotalDurationHours; }
            set { Model.TotalDurationHours = value; }
        }

        public string TotalDurationMinutes
        {
            get { return Model.TotalDurationMinutes; }
            set { Model.TotalDurationMinutes = value; }
        }

        public string TotalDurationSeconds
        {
            get { return Model.TotalDurationSeconds; }
            set { Model.TotalDurationSeconds = value; }
        }

        protected override ReportModel Model
        {
            get
            {
                // Each design-time read with no model returns a new empty ReportModel, so values
                // written through the properties in that state are not kept.
                if (_Model == null && IsDesignTime)
                {
                    // Mock Models are best created here.
                    return new ReportModel();
                }
                else return _Model;
            }
            set
            {
                // Unsubscribing before replacing stops a discarded model from still raising
                // notifications here, and reassigning the same model leaves exactly one
                // subscription.
                if (_Model != null) _Model.PropertyChanged -= Model_PropertyChanged;
                _Model = value;
                if (_Model != null) _Model.PropertyChanged += Model_PropertyChanged;
            }
        }

        #endregion Properties

        #region Methods

        public bool SaveCachedReport()
        {
            try
            {
                // No separator is inserted, so DefaultFolder must end with one; with
                // CachedFileName "run1" the file name ends in "run1.47R". Any exception from
                // building the path or from SaveToPath is written to debug output and reported as
                // false.
                string path = String.Format("{0}{1}.{2}", DefaultFolder, CachedFileName, DefaultExtension);
                return SaveToPath(path);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(ex.StackTrace);
                return false;
            }
        }

        public void SetFileName(string fileName)
        {
            FileName = fileName;
        }

        private void Initialize(ConfigurationModel configurationModel)
        {
            DefaultExtension = "47R";
            DefaultSelectedExportFormat = "47R";
            DefaultFolder = Belrador.Common.SharedObjects.BelradorPaths.Reports4700;
            // The model is assigned through the property so its PropertyChanged is subscribed
            // before the configuration is attached.
            Model = new ReportModel();
            Model.ConfigurationModel = configurationModel;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion Methods
    }
}
