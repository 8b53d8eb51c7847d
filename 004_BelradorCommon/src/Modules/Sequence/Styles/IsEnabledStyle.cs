/*
 * Picks a WPF style per item: enabled SequenceItemBase items get the IsEnabled style, and disabled
 * ones get IsNotEnabled.
 */
using Belrador.MVVM.Modules.Sequence.Models;
using System.Windows;
using System.Windows.Controls;

namespace Belrador.Common.Modules.Sequence.Styles
{
    public class IsEnabledStyle : StyleSelector
    {
        #region Methods

        public Style IsEnabled
        {
            get;
            set;
        }

        public Style IsNotEnabled
        {
            get;
            set;
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is SequenceItemBase)
            {
                SequenceItemBase i = (SequenceItemBase)item;

                return i.IsEnabled ? IsEnabled : IsNotEnabled;
            }
            else
            {
                // Items of any other type, and null, fall back to the IsEnabled style.
                return IsEnabled;
            }
        }

        #endregion Methods
    }
}
