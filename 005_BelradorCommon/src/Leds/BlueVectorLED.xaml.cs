/*
 * A user control whose look comes from its XAML, loaded by InitializeComponent, and whose only
 * state is the bindable IsLEDOn flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Leds
{
    /// <summary>
    /// Interaction logic for BlueVectorLed.xaml
    /// </summary>
    public partial class BlueVectorLed : UserControl
    {
        public BlueVectorLed()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Default false in the metadata, so an instance is off until something sets or binds
        /// IsLEDOn.
        /// </summary>
        public static readonly DependencyProperty IsLEDOnProperty =
            DependencyProperty.Register("IsLEDOn", typeof(bool), typeof(BlueVectorLed),
                    new PropertyMetadata(false));
        public bool IsLEDOn
        {
            get { return (bool)GetValue(IsLEDOnProperty); }
            set { SetValue(IsLEDOnProperty, value); }
        }
    }
}
