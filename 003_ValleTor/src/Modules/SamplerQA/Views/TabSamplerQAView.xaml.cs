using System.Windows.Controls;

namespace ValleTor.Modules.SamplerQA.Views
{
    /// <summary>
    /// Interaction logic for TabSamplerQAView.xaml
    /// </summary>
    public partial class TabSamplerQAView : UserControl
    {
        public TabSamplerQAView()
        {
            // Only loads the XAML. No data context is set here.
            InitializeComponent();
        }
    }
}
