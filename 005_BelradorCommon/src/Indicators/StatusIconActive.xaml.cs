/*
 * Code-behind for a user control whose constructor only loads its markup; it adds no properties or
 * behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Indicators
{
    /// <summary>
    /// Interaction logic for StatusIconActive.xaml
    /// </summary>
    public partial class StatusIconActive : UserControl
    {
        public StatusIconActive()
        {
            InitializeComponent();
        }
    }
}
