using System.Windows;
using Belrador.Common.SharedObjects;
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

            // The data folders the screens load and save their files in.
            BelradorPaths.Create();

            // Built here, on the UI thread inside the dispatcher: the view models check for design
            // mode with a new DependencyObject, and each command keeps the thread's context to
            // raise CanExecuteChanged on. StartNetwork blocks while the serial link opens.
            var instrumentViewModel = new InstrumentViewModel();
            instrumentViewModel.StartNetwork();

            var mainWindow = new MainWindow();
            mainWindow.DataContext = instrumentViewModel;
            MainWindow = mainWindow;
            mainWindow.Show();
        }
    }
}
