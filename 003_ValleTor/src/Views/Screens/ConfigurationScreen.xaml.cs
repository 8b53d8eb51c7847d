using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for ConfigurationScreen.xaml
    /// </summary>
    public partial class ConfigurationScreen : UserControl
    {
        public ConfigurationScreen()
        {
            InitializeComponent();
        }
    }
}
