using System.Windows;
using ValleTor.ViewModels.Instruments;

namespace ValleTor
{
    /// <summary>
    /// Starts the program: the instrument view model opens the board link and builds every screen
    /// model, then the main window shows them.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Built on the UI thread, since the view models check for design mode with a new
            // DependencyObject. StartNetwork blocks while the serial link opens.
            var instrumentViewModel = new InstrumentViewModel();
            instrumentViewModel.StartNetwork();

            var mainWindow = new MainWindow();
            mainWindow.DataContext = instrumentViewModel;
            MainWindow = mainWindow;
            mainWindow.Show();
        }
    }
}
