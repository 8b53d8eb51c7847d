/*
 * Runs a sampler QA job from a selected method file. PerformProcess builds parameters from copies
 * of the current configuration and of the model loaded from that file, runs Step01 through
 * PerformWork, then cleans up. While the process is busy, the increase and decrease commands
 * publish ManualAdjustFlowRateEvent. Step01 subscribes to that event and turns each request into a
 * one-unit setpoint change.
 */
using ValleTor.Modules.SamplerQA.Events;
using ValleTor.Modules.SamplerQA.Models;
using ValleTor.Modules.SamplerQA.Process.Parameters;
using ValleTor.Modules.SamplerQA.Process.Steps;
using ValleTor.Modules.SamplerQA.ViewModels;
using ValleTor.Models;
using ValleTor.Models.Core.Base;
using ValleTor.Models.Steps.Base;
using ValleTor.Models.SystemLog;
using ValleTor.ViewModels.Configuration;
using Belrador.Common.Models.SL2;
using Belrador.Common.SharedObjects;
using Belrador.MVVM.Commands;
using Belrador.MVVM.Process;
using Belrador.MVVM.Process.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Diagnostics;

namespace ValleTor.Modules.SamplerQA.Process
{
    internal sealed class SamplerQAProcess : FileSelectProcessBase, ISamplerQAProcessCommands
    {

        #region Members
        private CoreBase _Core;
        private ConfigurationViewModel _ConfigurationViewModel;
        #endregion

        #region Construction and Destruction

        internal SamplerQAProcess(EventAggregator eventAggregator, CoreBase core, ConfigurationViewModel configurationViewModel)
            : base(eventAggregator, "SamplerQAProcess", "Default", "4700.SQA", BelradorPaths.Methods4700 , false)
        {
            _Core = core;
            _ConfigurationViewModel = configurationViewModel;

            // Both commands share the same enablement rule, so they are available only while the
            // process reports busy.
            IncreaseFlowRateCommand = new BelradorCommand(IncreaseFlowRateExecute, IncreaseFlowRateCanExecute);
            DecreaseFlowRateCommand = new BelradorCommand(DecreaseFlowRateExecute, DecreaseFlowRateCanExecute);

        }

        #endregion

        #region Public Properties

        public BelradorCommand IncreaseFlowRateCommand { get; private set; }
        public BelradorCommand DecreaseFlowRateCommand { get; private set; }
        #endregion

        #region Private Methods

        #region Command Callbacks
        /// <summary>
        /// Enabled only while base.IsBusy is true, since an adjustment takes effect only through a
        /// running step's subscription.
        /// </summary>
        private bool IncreaseFlowRateCanExecute(Object arg) { return base.IsBusy; }
        private bool DecreaseFlowRateCanExecute(Object arg) { return base.IsBusy; }
        private void DecreaseFlowRateExecute(Object obj)
        {
            RaiseManualAdjustFlowRate(false);
        }
        private void IncreaseFlowRateExecute(Object obj)
        {
            RaiseManualAdjustFlowRate(true);
        }
        private void RaiseManualAdjustFlowRate(bool isIncrement)
        {
            // Publishing is skipped when there is no aggregator. With no subscriber, the event has
            // no effect.
            if (EventAggregator != null)
                EventAggregator.GetEvent<ManualAdjustFlowRateEvent>().Publish(new ManualAdjustFlowRateEventArgs(isIncrement));
        }
        #endregion
        private void CleanUp(bool isCancelled)
        {
            base.CleanUp();

            SetStatus(string.Empty);
        }
        private SamplerQAParameters CreateParameters()
        {

            // The parameters hold copies rather than the live view-model objects, so top-level
            // edits made in the UI during the run do not reach the step.
            SamplerQAParameters parameters = new SamplerQAParameters(_ConfigurationViewModel.ShallowCloneOfUnderLyingModel());
            SamplerQAViewModel SamplerQAViewModel = new SamplerQAViewModel();
            SamplerQAViewModel.LoadFromPath(this.SelectedFile);
            parameters.SamplerQAModel = SamplerQAViewModel.ShallowCloneOfUnderLyingModel();
            return parameters;
        }

        /// <summary>
        /// Returns true when the step reports failure. Cleanup runs in either case, so the status
        /// text is cleared.
        /// </summary>
        protected override bool PerformProcess(Object obj)
        {

            bool isCancelled = false;


            SamplerQAParameters parameters = CreateParameters();

            if (!isCancelled)
            {
                if (!PerformWork(new Step01(_Core, parameters)))
                {
                    isCancelled = true;
                }
            }
            CleanUp(isCancelled);
            return isCancelled;
        }

        #endregion
    }
}
