namespace ValleTor.ViewModels.Reports
{
    /// <summary>
    /// The printable standards-preparation report: its data come from StdsPrepObjectDataSource.GetData with the ReportViewModel
    /// given as the data source's parameter (ReportWrapperViewModel).
    /// </summary>
    public partial class StdsPrepReport : Telerik.Reporting.Report
    {
        public StdsPrepReport()
        {
            InitializeComponent();
        }
    }
}
