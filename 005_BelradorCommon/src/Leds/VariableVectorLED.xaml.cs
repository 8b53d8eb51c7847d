/*
 * Like the fixed-color LEDs, but the on color is also a dependency property, FillOnBrush, so one
 * control can be tinted from outside alongside its IsLEDOn flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Belrador.Common.Leds
{
    /// <summary>
    /// Interaction logic for VariableVectorLed.xaml
    /// </summary>
    public partial class VariableVectorLed : UserControl
    {
        public VariableVectorLed()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The white default comes from the metadata, so every instance that never sets FillOnBrush
        /// reads that same brush object.
        /// </summary>
        public static readonly DependencyProperty FillOnBrushProperty =
        DependencyProperty.Register("FillOnBrush", typeof(Brush), typeof(VariableVectorLed),
                    new PropertyMetadata(new SolidColorBrush(Colors.White)));
        public Brush FillOnBrush
        {
            get { return (Brush)GetValue(FillOnBrushProperty); }
            set { SetValue(FillOnBrushProperty, value); }
        }

        /// <summary>
        /// Default false; nothing in this class links IsLEDOn to FillOnBrush.
        /// </summary>
        public static readonly DependencyProperty IsLEDOnProperty =
            DependencyProperty.Register("IsLEDOn", typeof(bool), typeof(VariableVectorLed),
                    new PropertyMetadata(false));
        public bool IsLEDOn
        {
            get { return (bool)GetValue(IsLEDOnProperty); }
            set { SetValue(IsLEDOnProperty, value); }
        }

    }
}
