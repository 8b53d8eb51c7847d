using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for DilutionScreen.xaml
    /// </summary>
    public partial class DilutionScreen : UserControl
    {
        public DilutionScreen()
        {
            InitializeComponent();
        }
    }
}
