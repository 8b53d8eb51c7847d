using System.Windows.Controls;

namespace ValleTor.Views.Screens
{
    /// <summary>
    /// Interaction logic for FlushScreen.xaml
    /// </summary>
    public partial class FlushScreen : UserControl
    {
        public FlushScreen()
        {
            InitializeComponent();
        }
    }
}
