/*
 * A user control laid out in XAML that exposes a bool IsOn and four brushes: on fill, off fill,
 * inner circle and outer circle. Every brush defaults to white except the outer circle, which
 * defaults to gray. The bool and the two fill brushes match the three inputs
 * VectorLedIsOnToBrushConverter chooses between: flag, on brush, off brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Belrador.Common.Leds
{
    /// <summary>
    /// Interaction logic for VectorLed.xaml
    /// </summary>
    public partial class VectorLed : UserControl
    {
        public VectorLed()
        {
            InitializeComponent();
        }

        //Dependency properties for the colors
        public static readonly DependencyProperty FillOffBrushProperty =
            DependencyProperty.Register("FillOffBrush", typeof(Brush), typeof(VectorLed),
                    new PropertyMetadata(new SolidColorBrush(Colors.White)));

        /// <summary>
        /// Plain wrapper over GetValue and SetValue; XAML and bindings bypass it, so any rule about
        /// the brushes must go in the property metadata, not here.
        /// </summary>
        public Brush FillOffBrush
        {
            get { return (Brush)GetValue(FillOffBrushProperty); }
            set { SetValue(FillOffBrushProperty, value); }
        }

        public static readonly DependencyProperty FillOnBrushProperty =
        DependencyProperty.Register("FillOnBrush", typeof(Brush), typeof(VectorLed),
                    new PropertyMetadata(new SolidColorBrush(Colors.White)));
        public Brush FillOnBrush
        {
            get { return (Brush)GetValue(FillOnBrushProperty); }
            set { SetValue(FillOnBrushProperty, value); }
        }

        /// <summary>
        /// Neither circle brush depends on IsOn in this class; only the two fill brushes come in on
        /// and off variants.
        /// </summary>
        public static readonly DependencyProperty InnerCircleBrushProperty =
            DependencyProperty.Register("InnerCircleBrush", typeof(Brush), typeof(VectorLed),
                    new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public Brush InnerCircleBrush
        {
            get { return (Brush)GetValue(InnerCircleBrushProperty); }
            set { SetValue(InnerCircleBrushProperty, value); }
        }

        /// <summary>
        /// Named IsOn, unlike IsLEDOn on the other LED controls, so bindings written for those do
        /// not carry over to this one.
        /// </summary>
        public static readonly DependencyProperty IsOnProperty =
            DependencyProperty.Register("IsOn", typeof(bool), typeof(VectorLed),
                    new PropertyMetadata(false));
        public bool IsOn
        {
            get { return (bool)GetValue(IsOnProperty); }
            set { SetValue(IsOnProperty, value); }
        }

        public static readonly DependencyProperty OuterCircleBrushProperty =
            DependencyProperty.Register("OuterCircleBrush", typeof(Brush), typeof(VectorLed),
                    new PropertyMetadata(new SolidColorBrush(Colors.Gray)));

        public Brush OuterCircleBrush
        {
            get { return (Brush)GetValue(OuterCircleBrushProperty); }
            set { SetValue(OuterCircleBrushProperty, value); }
        }

    }
}
