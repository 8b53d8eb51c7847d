using System;

namespace Belrador.Common.Models.SL2 {
    [Serializable()]
    [System.Diagnostics.DebuggerStepThrough()]
    public class UnicardMFCModel : UnicardDataItemModel {
        /// <summary>
        /// Parameterless constructor for serialization
        /// </summary>
        public UnicardMFCModel() : base() {
        }
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="boardNumber"></param>
        public UnicardMFCModel(string name, byte boardNumber) : base(name, boardNumber) {
        }

        /// <summary>
        /// return the actual value, or the base.ToString()
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public override string ToString() {
            // Models built by the parameterless constructor have no ActualModel, so this falls
            // back to the type name instead of throwing.
            if (ActualModel != null)
                return ActualModel.Value.ToString();
            else
                return base.ToString();
        }

    }
}
