/*
 * Code-behind for a user control whose constructor only loads its markup; no properties or
 * behavior are added.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Indicators
{
    /// <summary>
    /// Interaction logic for StatusIconError.xaml
    /// </summary>
    public partial class StatusIconError : UserControl
    {
        public StatusIconError()
        {
            InitializeComponent();
        }
    }
}
