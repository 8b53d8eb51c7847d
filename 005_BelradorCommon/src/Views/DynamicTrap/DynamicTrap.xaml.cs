/*
 * Code-behind for a control that shows a temperature as the opacity of three layers. A red layer
 * shows above 40, a blue layer below 20, and a base layer from 20 to 40. MyTemperature is a
 * dependency property whose change callback rounds the new value to an integer and sets all three
 * opacities. Because the callback is attached to the property, every change updates the display,
 * whether it comes from code, a binding or markup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Belrador.Common.Views.DynamicTrap
{
    /// <summary>
    /// Interaction logic for DynamicTrap.xaml
    /// </summary>
    public partial class DynamicTrap : UserControl
    {

        #region public properties
        #region MyTemperatureProperty

        public double MyTemperature
        {
            get { return Convert.ToDouble(GetValue(MyTemperatureProperty)); }
            set { SetValue(MyTemperatureProperty, value); }
        }
        /// <summary>
        /// Identifies the MyTemperature dependency property
        /// </summary>
        public static readonly DependencyProperty MyTemperatureProperty =
            DependencyProperty.Register("MyTemperature", typeof(double), typeof(DynamicTrap),
            new PropertyMetadata( 0.0, new PropertyChangedCallback(OnMyTemperatureChanged)));

        public static readonly RoutedEvent MyTemperatureChangeEvent;
        #endregion

        #endregion

        #region Constructor
        public DynamicTrap()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Static entry point required by PropertyMetadata. The property is registered only on
        /// DynamicTrap, so obj is the control whose value changed.
        /// </summary>
        private static void OnMyTemperatureChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as DynamicTrap).OnMyTemperatureChanged(args);
        }

        private void OnMyTemperatureChanged(DependencyPropertyChangedEventArgs args)
        {
            // Convert.ToInt32 rounds to the nearest integer, sending halves to the even neighbour.
            // For example, 40.4 becomes 40 and lands in the middle band.
            int newValue = System.Convert.ToInt32(args.NewValue);

            if (newValue > 40)
            {
                myRecBase.Opacity = 0.0;
                myRecBlue.Opacity = 0.0;
                // The division is done on ints before the result becomes a double. For 50, 50 / 20
                // gives 2, so red opacity is 0.2; 45 also gives 2 and 0.2.
                double initialValue = newValue / 20;
                double finalValue = initialValue / 10;
                myRecRed.Opacity = finalValue;
            }
            else if (newValue < 20)
            {
                myRecBase.Opacity = 0;
                myRecRed.Opacity = 0.0;
                // For 0 to 19 the int division gives 0, so blue falls back to 0.1. For -45 it
                // gives -2, and the absolute value makes 0.2.
                double initialValue = newValue / 20;
                double finalValue = Math.Abs(initialValue / 10);
                if (finalValue > 0)
                {
                    myRecBlue.Opacity = finalValue;
                }
                else
                {
                    myRecBlue.Opacity = 0.1;
                }
            }
            else if ((newValue >= 20) & (newValue <= 40))
            {
                // Between 20 and 40 only the base layer shows: 30 gives 30 / 5 = 6, so 0.6; 40
                // gives 0.8. Red and blue are hidden.
                myRecRed.Opacity = 0.0;
                myRecBlue.Opacity = 0.0;
                double initialValue = (newValue / 5);
                double normalizedValue = Math.Abs(initialValue / 10);
                myRecBase.Opacity = normalizedValue;
            }

        }
    }
}
