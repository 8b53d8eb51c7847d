// Stand-in for Telerik UI for WPF controls (Telerik.Windows.Controls; not served here): RadWindow, RadButton,
// RadRadioButton and RadProgressBar, each the nearest WPF control, under Telerik's XAML namespace.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsPrefix("http://schemas.telerik.com/2008/xaml/presentation", "telerik")]

namespace Telerik.Windows.Controls
{
    public class RadWindow : Window
    {
    }

    public class RadButton : Button
    {
    }

    public class RadRadioButton : RadioButton
    {
    }

    public class RadProgressBar : ProgressBar
    {
    }
}
