using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for ManualScreen.xaml
    /// </summary>
    public partial class ManualScreen : UserControl
    {
        public ManualScreen()
        {
            InitializeComponent();
        }
    }
}
