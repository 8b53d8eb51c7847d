using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for InstrumentScreen.xaml
    /// </summary>
    public partial class InstrumentScreen : UserControl
    {
        public InstrumentScreen()
        {
            InitializeComponent();
        }
    }
}
