/*
 * A XAML-defined user control carrying a single bindable bool, IsLEDOn, which starts false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Leds
{
    /// <summary>
    /// Interaction logic for RedVectorLed.xaml
    /// </summary>
    public partial class RedVectorLed : UserControl
    {
        public RedVectorLed()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty IsLEDOnProperty =
            DependencyProperty.Register("IsLEDOn", typeof(bool), typeof(RedVectorLed),
                    new PropertyMetadata(false));
        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue; XAML and bindings write the
        /// dependency property directly, so logic added here would be skipped.
        /// </summary>
        public bool IsLEDOn
        {
            get { return (bool)GetValue(IsLEDOnProperty); }
            set { SetValue(IsLEDOnProperty, value); }
        }

    }
}
