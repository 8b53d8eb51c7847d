/*
 * Creates the system configuration view model, loads or creates the default file, and sets it as
 * DataContext before InitializeComponent, so bindings made during component setup already see the
 * loaded values.
 */
using ValleTor.Modules.SystemConfiguration.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ValleTor.Modules.SystemConfiguration.Views
{
    /// <summary>
    /// Interaction logic for SystemConfigurationView.xaml
    /// </summary>
    public partial class SystemConfigurationView : UserControl
    {
        public SystemConfigurationView()
        {
            var viewModel = new SystemConfigurationViewModel();
            viewModel.LoadDefaultFile();
            DataContext = viewModel;
            InitializeComponent();
        }
    }
}
