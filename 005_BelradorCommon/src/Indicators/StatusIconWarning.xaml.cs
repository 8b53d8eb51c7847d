/*
 * Code-behind for a XAML user control; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace Belrador.Common.Indicators
{
    /// <summary>
    /// StatusIconWarning.xaml の相互作用ロジック
    /// </summary>
    public partial class StatusIconWarning : UserControl
    {
        public StatusIconWarning()
        {
            InitializeComponent();
        }
    }
}
