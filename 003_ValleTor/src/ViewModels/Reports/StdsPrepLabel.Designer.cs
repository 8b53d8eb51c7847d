namespace ValleTor.ViewModels.Reports
{
    partial class StdsPrepLabel
    {
        #region Component Designer generated code
        /// <summary>
        /// Binds the label to StdsPrepObjectDataSource.GetData(obj), which returns a ReportModel, and lays out
        /// text boxes for the fields a canister label needs.
        /// </summary>
        private void InitializeComponent()
        {
            this.canisterIdTextBox = new Telerik.Reporting.TextBox();
            this.reportIdTextBox = new Telerik.Reporting.TextBox();
            this.startTimeTextBox = new Telerik.Reporting.TextBox();
            this.preparedByTextBox = new Telerik.Reporting.TextBox();
            this.StdsPrepObjectDataSource = new Telerik.Reporting.ObjectDataSource();
            // 
            // canisterIdTextBox
            // 
            this.canisterIdTextBox.Name = "canisterIdTextBox";
            this.canisterIdTextBox.Value = "= Fields.CanisterId";
            // 
            // reportIdTextBox
            // 
            this.reportIdTextBox.Name = "reportIdTextBox";
            this.reportIdTextBox.Value = "= Fields.ReportId";
            // 
            // startTimeTextBox
            // 
            this.startTimeTextBox.Name = "startTimeTextBox";
            this.startTimeTextBox.Value = "= Fields.StartTime";
            // 
            // preparedByTextBox
            // 
            this.preparedByTextBox.Name = "preparedByTextBox";
            this.preparedByTextBox.Value = "= Fields.PreparedBy";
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
            this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.canisterIdTextBox,
            this.reportIdTextBox,
            this.startTimeTextBox,
            this.preparedByTextBox});
        }
        #endregion

        private Telerik.Reporting.TextBox canisterIdTextBox;
        private Telerik.Reporting.TextBox reportIdTextBox;
        private Telerik.Reporting.TextBox startTimeTextBox;
        private Telerik.Reporting.TextBox preparedByTextBox;
        internal Telerik.Reporting.ObjectDataSource StdsPrepObjectDataSource;
    }
}
