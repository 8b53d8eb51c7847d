/*
 * Wraps a MethodCollection together with a target final PSIA and re-raises the collection's tagged
 * item changes as its own PropertyChanged. The channel properties index the collection by
 * position, so they rely on the items having been added, for example by InitializeItems. DeepClone
 * copies both the collection and the target value, while ShallowClone shares the collection.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Belrador.MVVM.Interfaces;
using Belrador.MVVM.Models;
using Prism.Mvvm;
using ValleTor.Models.Channels;

namespace ValleTor.Models.Methods
{
    [Serializable]
    public class MethodModel : BindableBase, IFileModel<MethodModel>, IShallowCloneable<MethodModel>
    {
        #region Private

        private MethodCollection _Collection;
        private double _TargetFinalPsia;
        #endregion

        #region Construction

        public MethodModel()
        {
            SetDefaultValues();
            
            // assigns the property changed handler to the collection.
            Collection.CollectionItemPropertyChanged += Collection_PropertyChanged;

        }

        #endregion

        #region Cloning

        private MethodModel(MethodModel original)
        {
            // copy constructor for deep clone
            _Collection = original.Collection.DeepClone();
            // The cloned collection is a new object, so the handler has to be attached to it again
            // for its item changes to reach this model.
            Collection.CollectionItemPropertyChanged += Collection_PropertyChanged;

            // SetDefaultValues is not called here, and the target comes from the original instead.
            TargetFinalPsia = original.TargetFinalPsia;
        }

        internal MethodModel DeepClone()
        {
            return new MethodModel(this);
        }

        #endregion

        #region Public

        [XmlIgnore]
        public ChannelMethodModel Channel1
        {
            // Indexing throws ArgumentOutOfRangeException while the collection holds fewer items.
            // XmlIgnore keeps these properties out of XML, since the same items appear under
            // Collection.
            get { return Collection[0]; }
        }

        [XmlIgnore]
        public ChannelMethodModel Channel2
        {
            get { return Collection[1]; }
        }

        [XmlIgnore]
        public ChannelMethodModel Channel3
        {
            get { return Collection[2]; }
        }

        [XmlIgnore]
        public ChannelMethodModel Channel4
        {
            get { return Collection[3]; }
        }

        [XmlIgnore]
        public ChannelMethodModel Channel5
        {
            get { return Collection[4]; }
        }

        [XmlIgnore]
        public ChannelMethodModel Channel6
        {
            get { return Collection[5]; }
        }

        [XmlIgnore]
        public ChannelMethodModel Channel7
        {
            get { return Collection[6]; }
        }

        public MethodCollection Collection
        {
            get
            {
                if (_Collection == null)
                {
                    _Collection = new MethodCollection();
                }
                return _Collection;
            }
        }

        public double TargetFinalPsia
        {
            get { return _TargetFinalPsia; }
            set { SetProperty(ref _TargetFinalPsia, value); }
        }
        #endregion

        #region Methods - Public
        public void SetDefaultValues()
        {
            TargetFinalPsia = 35;
        }
        #endregion

        #region IShallowCloneable Interface

        public MethodModel ShallowClone()
        {
            // MemberwiseClone copies the field reference, so the clone and the original share one
            // MethodCollection and its channel objects.
            return (MethodModel)MemberwiseClone();
        }
        #endregion

        #region Methods - Private

        /// <summary>
        /// Handles the PropertyChanged event of the Collection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        void Collection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names arrive in the Channel{valve}:{property} form, so listeners can tell which
            // channel changed.
            OnPropertyChanged(e.PropertyName);
        }
        #endregion
    }
}
