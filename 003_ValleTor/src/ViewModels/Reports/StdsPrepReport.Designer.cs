namespace ValleTor.ViewModels.Reports
{
    partial class StdsPrepReport
    {
        #region Component Designer generated code
        /// <summary>
        /// Binds the report to StdsPrepObjectDataSource.GetData(obj), which returns a ReportModel, and lays out
        /// text boxes for the scalar fields of IReportModel.
        /// </summary>
        private void InitializeComponent()
        {
            this.reportIdTextBox = new Telerik.Reporting.TextBox();
            this.dilutionIdTextBox = new Telerik.Reporting.TextBox();
            this.canisterIdTextBox = new Telerik.Reporting.TextBox();
            this.canisterSizeCCTextBox = new Telerik.Reporting.TextBox();
            this.startTimeTextBox = new Telerik.Reporting.TextBox();
            this.totalDurationHoursTextBox = new Telerik.Reporting.TextBox();
            this.totalDurationMinutesTextBox = new Telerik.Reporting.TextBox();
            this.totalDurationSecondsTextBox = new Telerik.Reporting.TextBox();
            this.preparedByTextBox = new Telerik.Reporting.TextBox();
            this.commentTextBox = new Telerik.Reporting.TextBox();
            this.StdsPrepObjectDataSource = new Telerik.Reporting.ObjectDataSource();
            // 
            // reportIdTextBox
            // 
            this.reportIdTextBox.Name = "reportIdTextBox";
            this.reportIdTextBox.Value = "= Fields.ReportId";
            // 
            // dilutionIdTextBox
            // 
            this.dilutionIdTextBox.Name = "dilutionIdTextBox";
            this.dilutionIdTextBox.Value = "= Fields.DilutionId";
            // 
            // canisterIdTextBox
            // 
            this.canisterIdTextBox.Name = "canisterIdTextBox";
            this.canisterIdTextBox.Value = "= Fields.CanisterId";
            // 
            // canisterSizeCCTextBox
            // 
            this.canisterSizeCCTextBox.Name = "canisterSizeCCTextBox";
            this.canisterSizeCCTextBox.Value = "= Fields.CanisterSizeCC";
            // 
            // startTimeTextBox
            // 
            this.startTimeTextBox.Name = "startTimeTextBox";
            this.startTimeTextBox.Value = "= Fields.StartTime";
            // 
            // totalDurationHoursTextBox
            // 
            this.totalDurationHoursTextBox.Name = "totalDurationHoursTextBox";
            this.totalDurationHoursTextBox.Value = "= Fields.TotalDurationHours";
            // 
            // totalDurationMinutesTextBox
            // 
            this.totalDurationMinutesTextBox.Name = "totalDurationMinutesTextBox";
            this.totalDurationMinutesTextBox.Value = "= Fields.TotalDurationMinutes";
            // 
            // totalDurationSecondsTextBox
            // 
            this.totalDurationSecondsTextBox.Name = "totalDurationSecondsTextBox";
            this.totalDurationSecondsTextBox.Value = "= Fields.TotalDurationSeconds";
            // 
            // preparedByTextBox
            // 
            this.preparedByTextBox.Name = "preparedByTextBox";
            this.preparedByTextBox.Value = "= Fields.PreparedBy";
            // 
            // commentTextBox
            // 
            this.commentTextBox.Name = "commentTextBox";
            this.commentTextBox.Value = "= Fields.Comment";
            // 
            // StdsPrepObjectDataSource
            // 
            this.StdsPrepObjectDataSource.DataMember = "GetData";
            this.StdsPrepObjectDataSource.DataSource = typeof(ValleTor.ViewModels.Reports.StdsPrepObjectDataSource);
            this.StdsPrepObjectDataSource.Parameters.Add(new Telerik.Reporting.ObjectDataSourceParameter("obj", typeof(object), null));
            // 
            // StdsPrepReport
            // 
            this.DataSource = this.StdsPrepObjectDataSource;
            this.Items.AddRange(new Telerik.Reporting.ReportItemBase[] {
            this.reportIdTextBox,
            this.dilutionIdTextBox,
            this.canisterIdTextBox,
            this.canisterSizeCCTextBox,
            this.startTimeTextBox,
            this.totalDurationHoursTextBox,
            this.totalDurationMinutesTextBox,
            this.totalDurationSecondsTextBox,
            this.preparedByTextBox,
            this.commentTextBox});
        }
        #endregion

        private Telerik.Reporting.TextBox reportIdTextBox;
        private Telerik.Reporting.TextBox dilutionIdTextBox;
        private Telerik.Reporting.TextBox canisterIdTextBox;
        private Telerik.Reporting.TextBox canisterSizeCCTextBox;
        private Telerik.Reporting.TextBox startTimeTextBox;
        private Telerik.Reporting.TextBox totalDurationHoursTextBox;
        private Telerik.Reporting.TextBox totalDurationMinutesTextBox;
        private Telerik.Reporting.TextBox totalDurationSecondsTextBox;
        private Telerik.Reporting.TextBox preparedByTextBox;
        private Telerik.Reporting.TextBox commentTextBox;
        internal Telerik.Reporting.ObjectDataSource StdsPrepObjectDataSource;
    }
}
