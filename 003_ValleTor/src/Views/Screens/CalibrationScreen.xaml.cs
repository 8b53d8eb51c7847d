using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for CalibrationScreen.xaml
    /// </summary>
    public partial class CalibrationScreen : UserControl
    {
        public CalibrationScreen()
        {
            InitializeComponent();
        }
    }
}
