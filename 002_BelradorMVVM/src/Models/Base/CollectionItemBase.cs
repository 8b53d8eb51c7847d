using Prism.Mvvm;
using System;

namespace Belrador.MVVM.Models.Base
{
    /// <summary>
    /// The base class of an item used within a collection base.
    /// </summary>
    [Serializable]
    public class CollectionItemBase : BindableBase
    {
        #region Fields

        /// <summary>
        /// Assigned once per instance. A MemberwiseClone copy keeps the same Guid, so clones share
        /// identity.
        /// </summary>
        private Guid _Guid;

        #endregion

        #region Ctor

        public CollectionItemBase() : base()
        {
            _Guid = Guid.NewGuid();
        }

        #endregion

        #region Properties

        public Guid Guid { get { return _Guid; } }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a shallow copy of the item implementing MemberwiseClone.
        /// </summary>
        /// <returns>CollectionItemBase</returns>
        public virtual CollectionItemBase ShallowClone()
        {
            // Reference-type fields, and the Guid, are shared with the original. PropertyChanged
            // subscribers are copied too.
            return (CollectionItemBase)this.MemberwiseClone();
        }

        #endregion

    }
}
