/*
 * Fills a ReportModel from a ReportViewModel so report tooling can bind to it as a data source.
 * GetData is the select entry point and hands a non-null argument to LoadData, which copies
 * configuration, method, timing, identifier and preparation values onto the model held in
 * _ReportModel. Exceptions are written to Trace and swallowed, so callers always get the same
 * instance back, possibly partly filled.
 */
using ValleTor.Models.Configuration;
using ValleTor.Models.Methods;
using ValleTor.Models.Reports;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace ValleTor.ViewModels.Reports
{
    /// <summary>
    /// DataObject(true) lets designer data-source pickers list this class, and they can create it
    /// through the parameterless constructor.
    /// </summary>
    [DataObject(true)]
    public class StdsPrepObjectDataSource
    {
        #region Fields
        /// <summary>
        /// Created once per instance and reused by every GetData call; each load overwrites its
        /// fields instead of building a new model.
        /// </summary>
        private ReportModel _ReportModel;
        #endregion
        
        #region Constructors
        public StdsPrepObjectDataSource()
        {
            _ReportModel = new ReportModel();
        }
        #endregion

        #region Methods

        #region GetData

        [DataObjectMethod(DataObjectMethodType.Select)]
        public ReportModel GetData(object obj)
        {
            try
            {
                // A null argument skips loading, so the model returned is unchanged: fresh
                // defaults first time, otherwise the previous load's values.
                if (obj != null)
                {
                    LoadData(obj);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            return _ReportModel;
        }

        #endregion

        #region LoadData

        private void LoadData(object obj)
        {
            try
            {
                // Any other argument type is ignored without a trace message.
                if (!(obj is ReportViewModel))
                {
                    return;
                }
                var reportViewModel = obj as ReportViewModel;                

                // A missing configuration or method model is replaced with a new default instance,
                // so these two properties are non-null after a load.
                if (reportViewModel.ConfigurationModel == null)
                {
                    _ReportModel.ConfigurationModel = new ConfigurationModel();
                }
                else
                {
                    _ReportModel.ConfigurationModel = reportViewModel.ConfigurationModel;
                }

                if (reportViewModel.MethodModel == null)
                {
                    _ReportModel.MethodModel = new MethodModel();
                }
                else
                {
                    _ReportModel.MethodModel = reportViewModel.MethodModel;
                }

                // If an assignment throws, fields set before it keep new values and later ones
                // keep old values.
                _ReportModel.TotalDuration = reportViewModel.TotalDuration;
                _ReportModel.TotalDurationSeconds = reportViewModel.TotalDurationSeconds;
                _ReportModel.TotalDurationMinutes = reportViewModel.TotalDurationMinutes;
                _ReportModel.TotalDurationHours = reportViewModel.TotalDurationHours;
                _ReportModel.StartTime = reportViewModel.StartTime;

                _ReportModel.ReportId = reportViewModel.ReportId;
                _ReportModel.CanisterId = reportViewModel.CanisterId;
                _ReportModel.DilutionId = reportViewModel.DilutionId;

                _ReportModel.PreparedBy = reportViewModel.PreparedBy;
                _ReportModel.CanisterSizeCC = reportViewModel.CanisterSizeCC;
                _ReportModel.Comment = reportViewModel.Comment;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
        }

        #endregion

        #endregion

    }
}
