/*
 * Code-behind for a XAML user control; the constructor only loads its markup.
 */
using System.Windows.Controls;

namespace Belrador.Common.Indicators
{
    /// <summary>
    /// StatusIconPending.xaml の相互作用ロジック
    /// </summary>
    public partial class StatusIconPending : UserControl
    {
        public StatusIconPending()
        {
            InitializeComponent();
        }
    }
}
