using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for StatusScreen.xaml
    /// </summary>
    public partial class StatusScreen : UserControl
    {
        public StatusScreen()
        {
            InitializeComponent();
        }
    }
}
