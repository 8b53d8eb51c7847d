/*
 * Code-behind for the status view; the constructor only builds the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValleTor.Modules.SamplerQA.Views
{
    /// <summary>
    /// Interaction logic for SamplerQAStatusView.xaml
    /// </summary>
    public partial class SamplerQAStatusView : UserControl
    {
        public SamplerQAStatusView()
        {
            InitializeComponent();
        }
    }
}
