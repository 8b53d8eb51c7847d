namespace ValleTor.ViewModels.Reports
{
    /// <summary>
    /// The canister label: its data come from StdsPrepObjectDataSource.GetData with the ReportViewModel
    /// given as the data source's parameter (ReportWrapperViewModel).
    /// </summary>
    public partial class StdsPrepLabel : Telerik.Reporting.Report
    {
        public StdsPrepLabel()
        {
            InitializeComponent();
        }
    }
}
