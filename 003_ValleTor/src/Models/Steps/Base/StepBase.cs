using ValleTor.Infrastructure.Models;
using ValleTor.Models.Core.Base;

namespace ValleTor.Models.Steps.Base
{
    /// <summary>
    /// StepBase summary
    /// Base class for processs steps.
    /// Adds support for processing parameters.
    /// </summary>
    abstract class StepBase : CoreBase
    {
        #region Private Fields
        ProcessParametersBase _Parameters = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Passes true and 500 through to CoreBase; their meaning is defined there and is the same
        /// for every step.
        /// </summary>
        public StepBase(CoreBase core, ProcessParametersBase parameters) : base(core, true, 500)
        {
            // save constructor arguments
            _Parameters = parameters;
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Virtual so a derived step can supply its own parameters instead of the ones given to the
        /// constructor.
        /// </summary>
        protected virtual ProcessParametersBase Parameters { get { return _Parameters; } }
        #endregion
    }
}
