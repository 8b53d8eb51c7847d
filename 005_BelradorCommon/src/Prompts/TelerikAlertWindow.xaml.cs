/*
 * A Telerik RadWindow whose OK and Cancel click handlers record the choice on the
 * TelerikAlertViewModel in DataContext. Each handler clears the other flag before setting its own,
 * so a listener reacting to the new true value already sees the other flag false.
 */
using Belrador.Common.Prompts.ViewModels;
using Telerik.Windows.Controls;
using System.Windows;

namespace Belrador.Common.Prompts
{
    /// <summary>
    /// Interaction logic for TelerikAlertWindow.xaml
    /// </summary>
    public partial class TelerikAlertWindow : RadWindow
    {
        //Constructor
        public TelerikAlertWindow()
        {
            // DataContext must hold a TelerikAlertViewModel by the time a button is clicked,
            // because both handlers cast it directly.
            InitializeComponent();
        }

        //OK Button
        private void RadButtonOK_Click(object sender, RoutedEventArgs e)
        {
            ((TelerikAlertViewModel)DataContext).IsCancelSelected = false;
            ((TelerikAlertViewModel)DataContext).IsOKSelected = true;
        }  //EndRadButtonOK_Click

        //Cancel Button
        private void RadButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            ((TelerikAlertViewModel)DataContext).IsOKSelected = false;
            ((TelerikAlertViewModel)DataContext).IsCancelSelected = true;
        }  //EndRadButtonCancel_Click

    }
}
