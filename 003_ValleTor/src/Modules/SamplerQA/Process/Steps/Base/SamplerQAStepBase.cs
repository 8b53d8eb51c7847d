/*
 * Base class for sampler QA steps. It exposes the parameters cast to SamplerQAParameters and a
 * FlowRate property that publishes FlowRateEvent whenever its value changes.
 */
using ValleTor.Modules.SamplerQA.Events;
using ValleTor.Modules.SamplerQA.Process.Parameters;
using ValleTor.Models;
using ValleTor.Models.Core.Base;
using ValleTor.Models.Steps.Base;

namespace ValleTor.Modules.SamplerQA.Process.Steps.Base
{
    internal abstract class SamplerQAStepBase : StepBase
    {
        private double _FlowRate;

        #region Construction and Destruction
        public SamplerQAStepBase(CoreBase core, SamplerQAParameters parameters)
            : base(core, parameters)
        {
            Initialize();
        }
        #endregion

        #region Private Methods

        private void Initialize()
        {

        }
        #endregion

        #region Protected Properties

        protected SamplerQAParameters Parameters
        {
            // The cast holds because the constructor only accepts SamplerQAParameters.
            get { return (SamplerQAParameters)base.Parameters; }
        }

        #endregion

        #region Public Properties
        public double FlowRate
        {
            get { return _FlowRate; }
            set
            {
                // Published only on an actual change, so assigning the same rate again sends no
                // event.
                if (SetProperty<double>(ref _FlowRate, value, "FlowRate"))
                {
                    EventAggregator.GetEvent<FlowRateEvent>().Publish(new FlowRateEventArgs(FlowRate));
                }
            }
        }

        #endregion
    }
}
