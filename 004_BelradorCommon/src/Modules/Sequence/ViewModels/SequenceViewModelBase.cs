/*
 * Provides an abstract view model for editing an ordered list of sequence items held in
 * Model.Collection. Its commands append, insert, delete, cut, copy, paste and fill items, and move
 * selected items between statuses. Commands read the selection through SelectedItem, which keeps
 * its item's IsSelected flag in step, and SelectedItems, which is rebuilt from those flags on
 * every read. Cut and Copy store one item reference in CachedItem; Paste and FillAndIncrement
 * consume it and then clear it, so a copy must come before each paste or fill. Derived classes
 * supply item creation, reset, paste and increment logic through the abstract hooks.
 */
using Belrador.Common.Infrastructure.Enums;
using Belrador.Common.Modules.Sequence.Models;
using Belrador.MVVM.Commands;
using Belrador.MVVM.Models.Base;
using Belrador.MVVM.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belrador.Common.Modules.Sequence.ViewModels
{
    [Obsolete("Use Belrador.MVVM.Modules.Sequence.ViewModels")]
    public abstract class SequenceViewModelBase<TModel, TCollection, TItem> :CollectionViewModelBase<TModel, TCollection, TItem>
        where TModel : CollectionModelBase<TCollection, TItem>, new()
        where TCollection : CollectionBase<TItem>,new()
        where TItem : SequenceItemBase,new()
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the item taken by Copy or Cut, not a copy of it; it is set back to
        /// null after every Paste or FillAndIncrement that passes its null checks.
        /// </summary>
        private TItem _CachedItem;
        private bool _IsRunInProgress;
        private TItem _SelectedItem;

        #endregion Fields

        #region Constructors

        public SequenceViewModelBase()
        {
            // In the designer the constructor stops here, so every command property stays null at
            // design time.
            if (IsDesignTime) //Invalid in the constructor for designer
                return;

            //Setup Commands and Delegates used by the commands.
            NewCommand = new BelradorCommand(NewExecute, NewCanExecute);
            CutCommand = new BelradorCommand(CutExecute, CutCanExecute);
            CopyCommand = new BelradorCommand(CopyExecute, CopyCanExecute);
            PasteCommand = new BelradorCommand(PasteExecute, PasteCanExecute);
            AppendCommand = new BelradorCommand(AppendExecute, AppendCanExecute);
            InsertCommand = new BelradorCommand(InsertExecute, InsertCanExecute);
            DeleteCommand = new BelradorCommand(DeleteExecute, DeleteCanExecute);
            AdvanceQueCommand = new BelradorCommand(AdvanceQueExecute, AdvanceQueCanExecute);
            AdvanceBlankCommand = new BelradorCommand(AdvanceBlankExecute, AdvanceBlankCanExecute);
            AdvanceRepeatCommand = new BelradorCommand(AdvanceRepeatExecute, AdvanceRepeatCanExecute);
            AdvanceSkippedCommand = new BelradorCommand(AdvanceSkippedExecute, AdvanceSkippedCanExecute);
            AdvanceCanceledCommand = new BelradorCommand(AdvanceCanceledExecute, AdvanceCanceledCanExecute);
            FillAndIncrementCommand = new BelradorCommand(FillAndIncrementExecute, FillAndIncrementCanExecute);
        }

        #endregion Constructors

        #region Properties

        public BelradorCommand AdvanceBlankCommand { get; private set; }

        public BelradorCommand AdvanceCanceledCommand { get; private set; }

        public BelradorCommand AdvanceQueCommand { get; private set; }

        public BelradorCommand AdvanceRepeatCommand { get; private set; }

        public BelradorCommand AdvanceSkippedCommand { get; private set; }
        public BelradorCommand AppendCommand { get; private set; }
        public BelradorCommand CopyCommand { get; private set; }
        public BelradorCommand CutCommand { get; private set; }
        public BelradorCommand DeleteCommand { get; private set; }
        public BelradorCommand FillAndIncrementCommand { get; private set; }

        public virtual TItem FirstQuedItem
        {
            get
            {
                // Scans in collection order and returns the first item whose status is Queue or
                // Repeat. If there is none, it returns a fresh item from BlankItemModel that is
                // not added to the collection.
                foreach (TItem item in this.Model.Collection)
                {
                    if (item.Status == SequenceStatus.Queue)
                        return item;
                    else if (item.Status == SequenceStatus.Repeat)
                        return item;
                }

                return BlankItemModel();
            }
        }

        public BelradorCommand InsertCommand { get; private set; }

        public bool IsRunInProgress
        {
            get { return _IsRunInProgress; }
            set { SetProperty(ref _IsRunInProgress, value); }
        }

        //Gets the number of items to complete for the work flow.
        public int ItemsToComplete
        {
            get
            {
                // Counts the same Queue and Repeat statuses that FirstQuedItem looks for, so a
                // count of zero means FirstQuedItem falls back to a blank item.
                int count = 0;
                foreach (TItem item in this.Model.Collection)
                {
                    if (item.Status == SequenceStatus.Queue || item.Status == SequenceStatus.Repeat)
                        count++;
                }

                return count;
            }
        }

        public BelradorCommand NewCommand { get; private set; }

        public BelradorCommand PasteCommand { get; private set; }
        /// <summary>
        /// Gets or sets the Selected Item from the Collection.
        /// </summary>
        /// <value>
        /// The Selected Item from the Collection.
        /// </value>

        public TItem SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                // The old item's IsSelected flag is cleared before the swap so the flag follows
                // this property; flags on other items are left as they are.
                if (_SelectedItem != null)
                {
                    _SelectedItem.IsSelected = false;
                }

                SetProperty(ref _SelectedItem, value);

                if (_SelectedItem != null)
                {
                    _SelectedItem.IsSelected = true;
                    // CutCanExecute depends on SelectedItem being non-null, so Cut's enabled state
                    // is refreshed here, but only when the new value is non-null.
                    CutCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public List<TItem> SelectedItems
        {
            get
            {
                // Builds a new list from the IsSelected flags on every read. It returns null
                // rather than an empty list when the collection is null or empty, which is why
                // callers test for null before Count.
                if (Model.Collection != null && (Model.Collection).Count > 0)
                    return Model.Collection.Where(t => t.IsSelected).ToList();
                else
                    return null;
            }
        }

        /// <summary>
        /// Only Copy, Cut, Paste and FillAndIncrement change this, but derived classes can read it
        /// inside PasteItem and IncrementItem.
        /// </summary>
        protected TItem CachedItem
        {
            get { return _CachedItem; }
            private set { SetProperty(ref _CachedItem, value); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Advances the blank can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool AdvanceBlankCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Advances the canceled can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool AdvanceCanceledCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Advances the que can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool AdvanceQueCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Advances the repeat can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool AdvanceRepeatCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Advances the skipped can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool AdvanceSkippedCanExecute(object arg)
        {
            return true;
        }

        public void ClearSelectedItems()
        {
            // Clears only the IsSelected flags; SelectedItem keeps its value.
            foreach (TItem item in base.Model.Collection)
            {
                if (item.IsSelected)
                    item.IsSelected = false;
            }
        }

        /// <summary>
        /// Copies the can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool CopyCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Cuts the can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool CutCanExecute(object arg)
        {
            if (SelectedItem == null)
                return false;

            return true;
        }

        /// <summary>
        /// Deletes the can execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public bool DeleteCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Pastes the can Execute.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        public virtual bool PasteCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for null and throws FormatException for non-numeric text.
        /// </summary>
        protected string DetermineNextPosition(int count, string initialPosition, int lastValidPosition)
        {
            return DetermineNextPosition(count, Convert.ToInt32(initialPosition), lastValidPosition);
        }

        protected string DetermineNextPosition(int count, int initialPosition, int lastValidPosition)
        {
            // Steps count places from initialPosition and wraps into 1 to lastValidPosition: count
            // 2, initial 3 and last 4 give (5 % 4) + 1 = "2". A lastValidPosition of zero throws
            // DivideByZeroException, and a negative sum can give a result below 1.
            return (((initialPosition + count) % lastValidPosition) + 1).ToString();
        }

        /// <summary>
        /// Called via the command and will run the injected fill and increment logic
        /// </summary>
        /// <param name="arg">The argument.</param>
        protected virtual bool FillAndIncrementCanExecute(object arg)
        {
            return true;
        }

        /// <summary>
        /// Helper method to determine if creating new collection is valid.
        /// </summary>
        /// <param name="arg">The argument.</param>
        /// <returns></returns>
        protected virtual bool NewCanExecute(object arg)
        {
            return true;
        }

        private void AdvanceBlankExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Unlike the other Advance commands, the single-item branch accepts an item of any
            // status, including one that is already Blank.
            if (SelectedItems != null && SelectedItems.Count == 1)
            {
                ResetItemAndStatus(SelectedItem, SequenceStatus.Blank);
            }
            else if (SelectedItems != null && SelectedItems.Count > 1)
            {
                foreach (TItem item in SelectedItems)
                {
                    ResetItemAndStatus(item, SequenceStatus.Blank);
                }
            }
        }

        private void AdvanceCanceledExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // A single selected Blank item is left unchanged, but the multi-item branch marks
            // every selected item Canceled whatever its status. Only status and IsEnabled are set;
            // times, error and the ResetItem hook are untouched.
            if (SelectedItems != null && SelectedItems.Count == 1 && SelectedItem.Status != SequenceStatus.Blank)
            {
                SelectedItem.Status = SequenceStatus.Canceled;
                SelectedItem.IsEnabled = true;
            }
            else if (SelectedItems != null && SelectedItems.Count > 1)
            {
                foreach (TItem item in SelectedItems)
                {
                    item.Status = SequenceStatus.Canceled;
                    item.IsEnabled = true;
                }
            }
        }

        private void AdvanceQueExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Goes through ResetItemAndStatus, so times and error are cleared before the item is
            // queued again; a single Blank item is skipped.
            if (SelectedItems != null && SelectedItems.Count == 1 && SelectedItem.Status != SequenceStatus.Blank)
            {
                ResetItemAndStatus(SelectedItem, SequenceStatus.Queue);
            }
            else if (SelectedItems != null && SelectedItems.Count > 1)
            {
                foreach (TItem item in SelectedItems)
                {
                    ResetItemAndStatus(item, SequenceStatus.Queue);
                }
            }
        }

        private void AdvanceRepeatExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Sets Repeat without clearing times or error; Repeat items are counted by
            // ItemsToComplete and can be returned by FirstQuedItem just like queued ones.
            if (SelectedItems != null && SelectedItems.Count == 1 && SelectedItem.Status != SequenceStatus.Blank)
            {
                SelectedItem.Status = SequenceStatus.Repeat;
                SelectedItem.IsEnabled = true;
            }
            else if (SelectedItems != null && SelectedItems.Count > 1)
            {
                foreach (TItem item in SelectedItems)
                {
                    item.Status = SequenceStatus.Repeat;
                    item.IsEnabled = true;
                }
            }
        }

        private void AdvanceSkippedExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Same pattern as Canceled and Repeat: a single Blank item is skipped, and multiple
            // selected items are all changed.
            if (SelectedItems != null && SelectedItems.Count == 1 && SelectedItem.Status != SequenceStatus.Blank)
            {
                SelectedItem.Status = SequenceStatus.Skipped;
                SelectedItem.IsEnabled = true;
            }
            else if (SelectedItems != null && SelectedItems.Count > 1)
            {
                foreach (TItem item in SelectedItems)
                {
                    item.Status = SequenceStatus.Skipped;
                    item.IsEnabled = true;
                }
            }
        }

        private bool AppendCanExecute(object arg)
        {
            return true;
        }

        private void AppendExecute(object arg)
        {
            // Needs no selection; the new blank item always goes to the end.
            TItem item = BlankItemModel();

            Model.Collection.Add(item);
        }

        private void CopyExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Stores a reference only, and the item stays in the collection.
            CachedItem = SelectedItem;
        }

        private void CutExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            CachedItem = SelectedItem;
            // The item is removed but kept in CachedItem, so a later Paste can still use it;
            // SelectedItem is not cleared here.
            Model.Collection.Remove(SelectedItem);
        }

        private void DeleteExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Only items whose status is Blank or Queue are removed; in the multi-item branch,
            // other selected items stay in place. Items are matched by their Guid text.
            if (SelectedItems != null && SelectedItems.Count == 1 &&
                (SelectedItem.Status == SequenceStatus.Blank || SelectedItem.Status == SequenceStatus.Queue))
            {
                foreach (TItem item in base.Model.Collection)
                {
                    if ((item.Status == SequenceStatus.Blank || SelectedItem.Status == SequenceStatus.Queue) && item.Guid.ToString() == SelectedItem.Guid.ToString())
                    {
                        Model.Collection.Remove(item);
                        // Leaves the loop right after the removal so the enumeration does not go
                        // on over the changed collection.
                        break;
                    }
                }
            }
            else if (SelectedItems != null && SelectedItems.Count > 1)
            {
                // foreach reads SelectedItems once, into a separate list, so removing from the
                // collection does not disturb this outer loop.
                foreach (TItem selectedItem in SelectedItems)
                {
                    foreach (TItem item in base.Model.Collection)
                    {
                        if ((selectedItem.Status == SequenceStatus.Blank || selectedItem.Status == SequenceStatus.Queue) && selectedItem.Guid.ToString() == item.Guid.ToString())
                        {
                            Model.Collection.Remove(item);
                            break;
                        }
                    }
                }
            }
        }

        private void FillAndIncrementExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Needs both a selection and a cached item, and nothing is filled unless at least two
            // items are selected.
            if (CachedItem == null)
                return;

            // cnt counts only items actually filled. For the selection [cached item, Blank, Queue,
            // Blank], the two Blank items get IncrementItem with 0 and 1; the cached item is
            // skipped by Guid and the Queue item by status.
            int cnt = 0;
            if (SelectedItems != null && SelectedItems.Count > 1)
            {
                foreach (TItem item in SelectedItems)
                {
                    if (CachedItem.Guid != item.Guid)
                    {
                        if (item.Status == SequenceStatus.Blank)
                        {
                            IncrementItem(item, cnt);
                            cnt++;
                        }
                    }
                }
            }

            // The cache is cleared even when no item was filled, so each copy serves one fill or
            // paste.
            CachedItem = null;
        }

        private bool InsertCanExecute(object arg)
        {
            return true;
        }

        private void InsertExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            // Finds the selected item's position by comparing Guid text, then inserts the blank
            // item at that index, ahead of the selected item. If there is no match, index ends
            // equal to the item count.
            int index = 0;
            foreach (TItem item in base.Model.Collection)
            {
                if (item.Guid.ToString() == SelectedItem.Guid.ToString())
                {
                    break;
                }

                index++;
            }

            TItem toInsert = BlankItemModel();

            Model.Collection.Insert(index, toInsert);
        }

        private void PasteExecute(object arg)
        {
            if (SelectedItem == null)
                return;

            if (CachedItem == null)
                return;

            // Only Blank items receive the pasted content. A single selected item that is not
            // Blank gets nothing, yet the cache is still cleared below.
            if (SelectedItems != null && SelectedItems.Count == 1 && SelectedItem.Status == SequenceStatus.Blank)
            {
                PasteItem(SelectedItem);
            }
            else if (SelectedItems != null && SelectedItems.Count > 1)
            {
                foreach (TItem item in SelectedItems)
                {
                    if (item.Status == SequenceStatus.Blank)
                    {
                        PasteItem(item);
                    }
                }
            }

            CachedItem = null;
        }

        #endregion Methods
        /// <summary>
        /// Creates an item in its empty state; used by Append, by Insert and as FirstQuedItem's
        /// fallback.
        /// </summary>
        protected abstract TItem BlankItemModel();

        /// <summary>
        /// Called for each selected Blank item other than the cached one; count starts at 0 and
        /// rises by one per call, and CachedItem is still set throughout.
        /// </summary>
        protected abstract void IncrementItem(TItem item, int count);

        protected abstract void NewExecute(object arg);
        /// <summary>
        /// Called for each Blank target while CachedItem is still set; the cache is cleared only
        /// after all calls.
        /// </summary>
        protected abstract void PasteItem(TItem item);

        /// <summary>
        /// Called last by ResetItemAndStatus, after the base fields are reset, so overrides already
        /// see the new status.
        /// </summary>
        protected abstract void ResetItem(TItem item);
        #region Methods

        /// <summary>
        /// Shared by the Blank and Queue advance commands. It clears times and error, sets the
        /// status, enables the item, then calls ResetItem so the derived class can clear its own
        /// fields. Nulling EndTime also raises notices for EndTimeString and TotalRunTime.
        /// </summary>
        private void ResetItemAndStatus(TItem item, SequenceStatus status)
        {
            item.StartTime = null;
            item.EndTime = null;
            item.Error = string.Empty;
            item.Status = status;
            item.IsEnabled = true;

            ResetItem(item);
        }

        #endregion Methods

        #region Devexpress methods

        /// <summary>
        /// Affects only Cut, Copy and Paste; every other command keeps its state, and Enable below
        /// mirrors this set.
        /// </summary>
        public void Disable()
        {
            CutCommand.Disable();
            CopyCommand.Disable();
            PasteCommand.Disable();
        }

        public void Enable()
        {
            CutCommand.Enable();
            CopyCommand.Enable();
            PasteCommand.Enable();
        }

        #endregion Devexpress methods
    }
}
