using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for PressurizeScreen.xaml
    /// </summary>
    public partial class PressurizeScreen : UserControl
    {
        public PressurizeScreen()
        {
            InitializeComponent();
        }
    }
}
