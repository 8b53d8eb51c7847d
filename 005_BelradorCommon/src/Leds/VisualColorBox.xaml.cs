/*
 * Keeps a SolidColorBrush in step with the FillColor dependency property. Each set of FillColor
 * first passes the coerce callback, which defers to a virtual that returns the color unchanged;
 * when the color actually changes, the change callback builds a fresh brush into FillColorBrush.
 * FillColorBrush is a plain property that raises PropertyChanged itself, so bindings to it still
 * update.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace Belrador.Common.Leds
{
    /// <summary>
    /// Interaction logic for VisualColorBox.xaml
    /// </summary>
    public partial class VisualColorBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as the same blue as FillColor's default; WPF runs no change callback for a
        /// default value, so without this match brush and color would disagree until the first set.
        /// </summary>
        private SolidColorBrush colorBrush = new SolidColorBrush(Color.FromRgb(0, 0, 255));

        public VisualColorBox()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            } //EndIf
        }  //EndOnPropertyChanged

        public SolidColorBrush FillColorBrush
        {
            get { return colorBrush; }
            set
            {
                // Reference comparison; since OnFillColorChanged always builds a new brush, every
                // real color change raises PropertyChanged.
                if (value != colorBrush)
                {
                    colorBrush = value;
                    OnPropertyChanged("FillColorBrush");
                }
            }
        } //EndFillColorBrush

        public static readonly DependencyProperty FillColorProperty =
            DependencyProperty.Register("FillColor", typeof(Color), typeof(VisualColorBox),
                    new UIPropertyMetadata(Color.FromRgb(0, 0, 255), OnFillColorChanged, OnCoerceFillColor));
         
        //Coerce Function
        private static object OnCoerceFillColor(DependencyObject o, object value)
        {
            // The static callbacks receive the owner as DependencyObject; the as-cast routes them
            // to the instance virtuals, and any other owner gets the value back unchanged.
            VisualColorBox colorBox = o as VisualColorBox;

            if (colorBox != null)
                return colorBox.OnCoerceFillColor((Color)value);
            else
                return value;
        }  //EndOnCoerceFillColor

        //On Changed Function
        private static void OnFillColorChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            VisualColorBox colorBox = o as VisualColorBox;

            if (colorBox != null)
                colorBox.OnFillColorChanged((Color)e.OldValue, (Color)e.NewValue);
        }  //EndOnFillColorChanged

        //Virtual Coerce Functions
        protected virtual Color OnCoerceFillColor(Color value)
        {
            // An override can adjust colors here; whatever it returns becomes FillColor's
            // effective value.
            return value;
        }  //EndOnCoerceFillColor

        //Virtual Changed Functions
        protected virtual void OnFillColorChanged(Color oldValue, Color newValue)
        {
                // Example: changing FillColor from blue to red builds a new red SolidColorBrush
                // and raises PropertyChanged for FillColorBrush.
                FillColorBrush = new SolidColorBrush(newValue);
        }  //EndOnFillColorChanged

        //Get Method              |  //Set Method
        public Color FillColor {  get { return (Color)GetValue(FillColorProperty);  }
                                  set { SetValue(FillColorProperty, value);         } }

    }  //EndPartialClass
}
