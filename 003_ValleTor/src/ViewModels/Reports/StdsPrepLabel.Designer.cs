namespace ValleTor.ViewModels.Reports
{
    partial class StdsPrepLabel
    {
        #region Component Designer generated code
        /// <summary>
        /// Binds the report to StdsPrepObjectDataSource.GetData(obj), which returns a ReportModel
        /// (the fields of IReportModel).
        /// </summary>
        private void InitializeComponent()
        {
            this.StdsPrepObjectDataSource = new Telerik.Reporting.ObjectDataSource();
            // 
            // StdsPrepObjectDataSource
            // 
            this.StdsPrepObjectDataSource.DataMember = "GetData";
            this.StdsPrepObjectDataSource.DataSource = typeof(ValleTor.ViewModels.Reports.StdsPrepObjectDataSource);
            this.StdsPrepObjectDataSource.Parameters.Add(new Telerik.Reporting.ObjectDataSourceParameter("obj", typeof(object), null));
            // 
            // StdsPrepLabel
            // 
            this.DataSource = this.StdsPrepObjectDataSource;
        }
        #endregion

        internal Telerik.Reporting.ObjectDataSource StdsPrepObjectDataSource;
    }
}
