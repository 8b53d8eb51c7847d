/*
 * Event data that holds a batch of added StepItem objects in an observable collection.
 */
using Belrador.MVVM.Modules.StepStatus.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Belrador.MVVM.Modules.StepStatus.Events
{
    public class StepItemsAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves Collection null, so readers must check it before use.
        /// </summary>
        public StepItemsAddedEventArgs()
        {
        }

        public StepItemsAddedEventArgs(IEnumerable<StepItem> items)
        {
            // The items are copied into a new collection, so later changes to the source sequence
            // do not affect it. A null items argument throws.
            Collection = new ObservableCollection<StepItem>(items);
        }

        public readonly ObservableCollection<StepItem> Collection;
    }
}
