using System.Windows.Controls;

namespace ValleTor.Modules.SamplerQA.Views
{
    /// <summary>
    /// Interaction logic for SamplerQAView.xaml
    /// </summary>
    public partial class SamplerQAView : UserControl
    {
        public SamplerQAView()
        {
            // Only loads the XAML. No data context is set here.
            InitializeComponent();
        }
    }
}
