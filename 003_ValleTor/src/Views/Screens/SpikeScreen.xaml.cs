using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for SpikeScreen.xaml
    /// </summary>
    public partial class SpikeScreen : UserControl
    {
        public SpikeScreen()
        {
            InitializeComponent();
        }
    }
}
