// Stand-in for Telerik Reporting's WPF report viewer (Telerik.ReportViewer.Wpf.ReportViewer; not served here). No renderer:
// a control that holds the report source it is given (e.g. an InstanceReportSource), under Telerik's WPF XAML namespace.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/wpf", "Telerik.ReportViewer.Wpf")]

namespace Telerik.ReportViewer.Wpf
{
    public class ReportViewer : Control
    {
        public static readonly DependencyProperty ReportSourceProperty =
            DependencyProperty.Register("ReportSource", typeof(object), typeof(ReportViewer), new PropertyMetadata(null));

        /// <summary>The report source the viewer shows.</summary>
        public object ReportSource
        {
            get { return GetValue(ReportSourceProperty); }
            set { SetValue(ReportSourceProperty, value); }
        }
    }
}
