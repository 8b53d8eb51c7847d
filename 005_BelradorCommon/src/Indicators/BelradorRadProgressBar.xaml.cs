/*
 * A user control that exposes one double dependency property, ProgressValue, through a CLR
 * wrapper; the constructor only loads the control's markup.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Indicators
{
    /// <summary>
    /// Interaction logic for BelradorRadProgressBar.xaml
    /// </summary>
    public partial class BelradorRadProgressBar : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the value defaults to 0.0 and no change callback runs
        /// here when it changes.
        /// </summary>
        public static DependencyProperty ProgressValueProperty = DependencyProperty.Register
            ("ProgressValue", typeof(Double), typeof(BelradorRadProgressBar));

        public BelradorRadProgressBar()
        {
            InitializeComponent();
        }

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }
    }
}
