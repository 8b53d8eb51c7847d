using System.Windows.Controls;

namespace Belrador.Common.Views.ContentBox
{
    /// <summary>
    /// Interaction logic for ExampleBox.xaml
    /// </summary>
    public partial class ExampleBox : UserControl
    {
        /// <summary>
        /// Only loads its XAML; it has no properties or logic of its own.
        /// </summary>
        public ExampleBox()
        {
            InitializeComponent();
        }
    }
}
