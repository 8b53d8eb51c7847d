using Belrador.MVVM.Commands;
using Belrador.MVVM.Modules.Sequence.Enums;
using Belrador.MVVM.Modules.Sequence.Models;
using Belrador.MVVM.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Belrador.MVVM.Modules.Sequence.ViewModels
{
    /// <summary>
    /// Base view model for editing a sequence of run steps. It holds the selection and a cut/copy
    /// buffer, and wires the editing and status commands.
    /// </summary>
    public abstract class SequenceViewModelBase<TModel, TCollection, TItem> : CollectionViewModelBase<TModel, TCollection, TItem>, IDisposable
        where TModel : Belrador.MVVM.Models.Base.CollectionModelBase<TCollection, TItem>, new()
        where TCollection : Belrador.MVVM.Models.Base.CollectionBase<TItem>, new()
        where TItem : SequenceItemBase, new()
    {
        private bool _IsRunInProgress = false;
        private bool _Disposed = false;

        public SequenceViewModelBase()
            : base()
        {
            // At design time nothing is created, so SelectedItems, CachedItems and every command
            // stay null.
            if (IsDesignTime)
                return;

            // Both collections must exist before SubscribeToEvents, which skips any collection
            // that is still null.
            SelectedItems = new ObservableCollection<TItem>();
            CachedItems = new ObservableCollection<TItem>();

            SubscribeToEvents();

            #region Commands

            NewCommand = new BelradorCommand(NewExecute, NewCanExecute);
            CutCommand = new BelradorCommand(CutExecute, CutCanExecute);
            CopyCommand = new BelradorCommand(CopyExecute, CopyCanExecute);
            PasteCommand = new BelradorCommand(PasteExecute, PasteCanExecute);
            AppendCommand = new BelradorCommand(AppendExecute, AppendCanExecute);
            InsertCommand = new BelradorCommand(InsertExecute, InsertCanExecute);
            DeleteCommand = new BelradorCommand(DeleteExecute, DeleteCanExecute);
            StartEditCommand = new BelradorCommand(StartEditExecute);
            EndEditCommand = new BelradorCommand(EndEditExecute);
            AdvanceQueCommand = new BelradorCommand(AdvanceQueExecute, AdvanceQueCanExecute);
            AdvanceBlankCommand = new BelradorCommand(AdvanceBlankExecute, AdvanceBlankCanExecute);
            AdvanceRepeatCommand = new BelradorCommand(AdvanceRepeatExecute, AdvanceRepeatCanExecute);
            AdvanceSkippedCommand = new BelradorCommand(AdvanceSkippedExecute, AdvanceSkippedCanExecute);
            AdvanceCanceledCommand = new BelradorCommand(AdvanceCanceledExecute, AdvanceCanceledCanExecute);
            FillAndIncrementCommand = new BelradorCommand(FillAndIncrementExecute, FillAndIncrementCanExecute);

            #endregion
        }

        #region Commands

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
        public BelradorCommand InsertCommand { get; private set; }
        public BelradorCommand NewCommand { get; private set; }
        public BelradorCommand PasteCommand { get; private set; }
        public BelradorCommand StartEditCommand { get; private set; }
        public BelradorCommand EndEditCommand { get; private set; }

        #endregion

        #region Collections

        public ObservableCollection<TItem> SelectedItems { get; private set; }
        protected ObservableCollection<TItem> CachedItems { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the first item still to run (Queue or Repeat). If there is none, it returns a
        /// fresh blank item rather than null.
        /// </summary>
        public virtual TItem FirstQuedItem
        {
            get
            {
                TItem item = Model.Collection.FirstOrDefault(x => x.Status == SequenceStatus.Queue || x.Status == SequenceStatus.Repeat);
                if (item != null)
                    return item;
                else
                    return BlankItemModel();
            }
        }

        public bool IsRunInProgress
        {
            get { return _IsRunInProgress; }
            set
            {
                // Raises only on a real change, because New is blocked while a run is in progress.
                if (SetProperty(ref _IsRunInProgress, value))
                    NewCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Counts the same Queue and Repeat states that FirstQuedItem looks for.
        /// </summary>
        public int ItemsToComplete
        {
            get { return Model.Collection.Where(x => x.Status == SequenceStatus.Queue || x.Status == SequenceStatus.Repeat).Count(); }
        }

        #endregion

        #region Command Logic
        /// <summary>
        /// Determines whether the Advance to Blank Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        public bool AdvanceBlankCanExecute(object arg) { return true; }
        /// <summary>
        /// Determines whether the Advance to Canceled Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        public bool AdvanceCanceledCanExecute(object arg) { return true; }
        /// <summary>
        /// Determines whether the Advance to Queue Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        public bool AdvanceQueCanExecute(object arg) { return true; }
        /// <summary>
        /// Determines whether the Advance to Repeat Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        public bool AdvanceRepeatCanExecute(object arg) { return true; }
        /// <summary>
        /// Determines whether the Advance to Skipped Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        public bool AdvanceSkippedCanExecute(object arg) { return true; }
        /// <summary>
        /// Determines whether the Copy Sequence Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>        
        public bool CopyCanExecute(object arg) { return true; }
        /// <summary>
        /// Determines whether the Cut Sequence Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>        
        public bool CutCanExecute(object arg)
        {
            // Needs a selection, and no selected item may be actively running.
            if (!SelectedItems.Any())
                return false;

            foreach (TItem item in SelectedItems)
            {
                if (IsItemRunning(item))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Determines whether the Delete Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>        
        public bool DeleteCanExecute(object arg)
        {
            if (!SelectedItems.Any())
                return false;

            foreach (TItem item in SelectedItems)
            {
                if (IsItemRunning(item))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Determines whether the Append Sequence Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>        
        private bool AppendCanExecute(object arg)
        {
            return true;
        }
        /// <summary>
        /// Determines whether the Insert Sequence Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private bool InsertCanExecute(object arg)
        {
            if (!SelectedItems.Any())
                return false;

            foreach (TItem item in SelectedItems)
            {
                if (IsItemRunning(item))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Determines whether the Paste Sequence Command can execute.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>        
        public virtual bool PasteCanExecute(object arg)
        {
            // Paste is available whenever the cut/copy buffer holds anything.
            return CachedItems.Any();
        }
        #endregion

        #region Virtual Methods

        protected virtual bool FillAndIncrementCanExecute(object arg)
        {
            // Fill-and-increment needs exactly one buffered item to use as the template.
            return CachedItems.Count == 1;
        }

        protected virtual bool NewCanExecute(object arg)
        {
            return !IsRunInProgress;
        }
        #endregion

        #region Abstract Methods

        /// <summary>
        /// Builds a new empty step. It is used by Append, Insert and FirstQuedItem.
        /// </summary>
        protected abstract TItem BlankItemModel();

        /// <summary>
        /// Makes item a copy of the template with an offset of count. FillAndIncrementExecute
        /// passes 0, 1, 2 and so on.
        /// </summary>
        protected abstract void IncrementItem(TItem item, int count);

        protected abstract void NewExecute(object arg);

        protected abstract void PasteItem(TItem item);

        /// <summary>
        /// Hook for clearing subclass-specific fields after the shared fields are reset.
        /// </summary>
        protected abstract void ResetItem(TItem item);
        #endregion

        #region Command Logic

        /// <summary>
        /// Executes Advance to Blank Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void AdvanceBlankExecute(object arg)
        {
            foreach (TItem item in SelectedItems)
            {
                // Running items are left alone. Everything else is cleared and set back to Blank.
                if (IsItemRunning(item))
                    continue;

                ResetItemAndStatus(item, SequenceStatus.Blank);
            }
        }
        /// <summary>
        /// Executes Advance to Canceled Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void AdvanceCanceledExecute(object arg)
        {
            foreach (TItem item in SelectedItems)
            {
                // Blank rows cannot become Canceled. Any other state can, including Running,
                // because there is no running check here.
                if (item.Status != SequenceStatus.Blank)
                {
                    item.Status = SequenceStatus.Canceled;
                    item.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Executes Advance to Queue Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void AdvanceQueExecute(object arg)
        {
            foreach (TItem item in SelectedItems)
            {
                // Clears timing and error before queuing, so a finished item can run again.
                if (IsItemRunning(item))
                    continue;

                ResetItemAndStatus(item, SequenceStatus.Queue);
            }
        }
        /// <summary>
        /// Executes Advance to Repeat Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void AdvanceRepeatExecute(object arg)
        {
            foreach (TItem item in SelectedItems)
            {
                // Repeat keeps StartTime, EndTime and Error, unlike Queue, which resets them.
                if (item.Status != SequenceStatus.Blank)
                {
                    item.Status = SequenceStatus.Repeat;
                    item.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Executes Advance to Skipped Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void AdvanceSkippedExecute(object arg)
        {
            foreach (TItem item in SelectedItems)
            {
                if (item.Status != SequenceStatus.Blank)
                {
                    item.Status = SequenceStatus.Skipped;
                    item.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Executes the Append Sequence Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void AppendExecute(object arg)
        {
            TItem item = BlankItemModel();

            // Always adds at the end, whatever is selected.
            Model.Collection.Add(item);
        }
        /// <summary>
        /// Executes the Copy Sequence Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void CopyExecute(object arg)
        {
            // Copy replaces the buffer instead of adding to it.
            CachedItems.Clear();

            // Iterates over a snapshot, so selection changes during the loop cannot break the
            // enumeration.
            foreach (TItem item in SelectedItems.ToList())
            {
                CachedItems.Add(item);
            }
        }
        /// <summary>
        /// Executes the Cut Sequence Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void CutExecute(object arg)
        {
            CachedItems.Clear();

            // The snapshot matters here: removing an item from Model.Collection can also take it
            // out of SelectedItems.
            foreach (TItem item in SelectedItems.ToList())
            {
                // Running items are skipped, so they are neither buffered nor removed.
                if (IsItemRunning(item))
                {
                    continue;
                }
                else
                {
                    CachedItems.Add(item);
                    Model.Collection.Remove(item);
                }
            }
        }
        /// <summary>
        /// Executes the Delete Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void DeleteExecute(object arg)
        {
            foreach (TItem item in SelectedItems.ToList())
            {
                // Matches by Guid string. The break stops the loop right after Remove, so the
                // collection is never enumerated after it has changed.
                foreach (TItem collectionItem in Model.Collection)
                {
                    // Only Blank or Queue items are deleted. Selected items in any other state
                    // stay in the list.
                    if (((item.Status == (SequenceStatus.Blank)) || (item.Status == SequenceStatus.Queue))
                        && item.Guid.ToString() == collectionItem.Guid.ToString())
                    {
                        Model.Collection.Remove(collectionItem);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Executes the StartEdit command.
        /// </summary>
        /// <param name="parameter">Command parameter passed from the relay command that invookes this command</param>
        private void StartEditExecute(object parameter)
        {
            // Turns off clipboard commands while a cell is being edited, presumably so the
            // keyboard shortcuts go to the editor. EndEdit turns them back on.
            CutCommand.Disable();
            CopyCommand.Disable();
            PasteCommand.Disable();
        }
        /// <summary>
        /// Executes the EndEdit command.
        /// </summary>
        /// <param name="parameter">Command parameter passed from the relay command that invookes this command</param>
        private void EndEditExecute(object parameter)
        {
            CutCommand.Enable();
            CopyCommand.Enable();
            PasteCommand.Enable();
        }
        /// <summary>
        /// Each selected blank row other than the cached item becomes a copy of the cached item,
        /// incremented by its position among those rows.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void FillAndIncrementExecute(object arg)
        {
            int count = 0;

            foreach (TItem item in SelectedItems)
            {
                // The template row is skipped even if it is selected. Only Blank rows get a copy,
                // so with template T and selected blanks A and B, A gets offset 0 and B gets
                // offset 1.
                if (CachedItems[0].Guid == item.Guid)
                {
                    continue;
                }
                else
                {
                    if (item.Status == SequenceStatus.Blank)
                    {
                        IncrementItem(item, count);
                        count++;
                    }
                }
            }

            // The buffer is emptied after use, which disables Paste and Fill until something is
            // copied again.
            CachedItems.Clear();
        }
        /// <summary>
        /// Executes the Insert Sequence Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void InsertExecute(object arg)
        {
            if (!SelectedItems.Any())
                return;

            // Only the first selected item decides where the insert goes. A running or completed
            // first item cancels the insert.
            if (IsItemRunning(SelectedItems[0]))
                return;

            else if (SelectedItems[0].Status == SequenceStatus.Completed)
                return;

            int index = Model.Collection.ToList().FindIndex(x => x.Guid == SelectedItems[0].Guid);

            if (index == -1)
                return;

            TItem item = BlankItemModel();

            // The new blank row is inserted before the selected item.
            Model.Collection.Insert(index, item);
        }
        /// <summary>
        /// Executes the Paste Sequence Command.
        /// </summary>
        /// <param name="arg">Command parameter passed from the relay command that invookes this command</param>
        private void PasteExecute(object arg)
        {
            foreach (TItem item in SelectedItems)
            {
                // Pasting only fills Blank rows. Each one goes to PasteItem, which decides what to
                // copy.
                if (item.Status == SequenceStatus.Blank)
                {
                    PasteItem(item);
                }
            }

            CachedItems.Clear();
        }
        #endregion

        #region Private Methods
        private bool IsItemRunning(TItem item)
        {
            // An item only counts as running while a run is in progress. A stale Running status on
            // its own does not lock the item.
            return IsRunInProgress && item.Status == SequenceStatus.Running;
        }

        private void ResetItemAndStatus(TItem item, SequenceStatus status)
        {
            // Timing and error are cleared before Status is set. ResetItem runs last, so a
            // subclass sees the new status.
            item.StartTime = null;
            item.EndTime = null;
            item.Error = string.Empty;
            item.Status = status;
            item.IsEnabled = true;
            ResetItem(item);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// initialPosition must be a numeric string, or Convert.ToInt32 throws. Null converts to 0.
        /// </summary>
        protected string DetermineNextPosition(int count, string initialPosition, int lastValidPosition)
        {
            return DetermineNextPosition(count, Convert.ToInt32(initialPosition), lastValidPosition);
        }

        /// <summary>
        /// Gives a 1-based position that wraps past lastValidPosition. For example, initial 3,
        /// count 2, last 4 gives (5 % 4) + 1 = 2. A lastValidPosition of 0 throws
        /// DivideByZeroException.
        /// </summary>
        protected string DetermineNextPosition(int count, int initialPosition, int lastValidPosition)
        {
            return (((initialPosition + count) % lastValidPosition) + 1).ToString();
        }

        #endregion

        #region Event Subscriptions
        /// <summary>
        /// Handles changes to the cached items.
        /// </summary>
        private void CachedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FillAndIncrementCommand.RaiseCanExecuteChanged();
            PasteCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Handles changes to the selected items.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Cut is refreshed here. Delete and Insert have no handler in this class, so
            // their CanExecute is only re-queried when something else triggers it.
            CutCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Subscribes to various events.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (SelectedItems != null)
                SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
            if (CachedItems != null)
                CachedItems.CollectionChanged += CachedItems_CollectionChanged;
        }
        #endregion

        #region Unsubscribe
        /// <summary>
        /// Unsubscribes the event handlers.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            if (SelectedItems != null)
                SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;

            if (CachedItems != null)
                CachedItems.CollectionChanged -= CachedItems_CollectionChanged;
        }

        /// <summary>
        /// Unsubscribes only once and only when disposing explicitly, then always passes the call
        /// on to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    UnsubscribeFromEvents();
                }

                _Disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
