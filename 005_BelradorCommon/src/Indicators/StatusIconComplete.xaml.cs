/*
 * Code-behind for a user control whose constructor only loads its markup, with no properties,
 * events or other behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Indicators
{
    /// <summary>
    /// Interaction logic for StatusIconComplete.xaml
    /// </summary>
    public partial class StatusIconComplete : UserControl
    {
        public StatusIconComplete()
        {
            InitializeComponent();
        }
    }
}
