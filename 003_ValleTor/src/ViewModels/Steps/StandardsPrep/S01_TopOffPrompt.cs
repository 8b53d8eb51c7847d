/*
 * Shows the top-off prompt once and then keeps the instrument link alive until the operator skips
 * or the 60-minute timeout ends the step. Start arms a first-loop flag, and the first Tick after
 * it shows the skip control and the allowed pressure range. Later ticks only send the link signal.
 * An error or cancellation hides the skip control.
 */
using System;
using Belrador.Common.Models.Communications;
using Belrador.MVVM.Commands;
using ValleTor.Enums;
using ValleTor.Constants;
using ValleTor.Models.Instruments;
using ValleTor.Models.Methods;
using ValleTor.ViewModels.Steps.ViewModelBase;

namespace ValleTor.ViewModels.Steps.StandardsPrep
{
  internal class S01_TopOffPrompt : StepViewModelBase
  {
    #region Constructors

    public S01_TopOffPrompt(RunParametersModel runParametersModel, string currentEvent = "TopOffPrompt")
      : base(runParametersModel, currentEvent)
    {
      Initialize();
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Set by Start and cleared by the first Tick, so the prompt message is written only once per
    /// start.
    /// </summary>
    private bool _IsFirstLoop;

    #endregion

    #region Private Methods

    private void Initialize()
    {
      IsTimeOutEnabled = true;
      TimeOutMinutes = 60;
      SetTickAction(Tick);
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// End run
    /// </summary>
    /// <returns></returns>
    protected override  StatusObject Finish()
    {
      StopTimer();
      ShutOffAllChannels();
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    protected override  StatusObject Skip()
    {
      IsSkipVisible = false;
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    protected override StatusObject Start()
    {
      _IsFirstLoop = true;
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    #endregion

    #region Event Handlers

    private void Tick()
    {
      /*
       * Dont do anything else if there's an error
       */
      if (IsCancelled ||
          IsErrored)
      {
        // Hides skip once the step has stopped, so the operator cannot skip a cancelled or errored
        // step.
        IsSkipVisible = false;
        return;
      }

      SendLinkActive();

      try
      {
        if (_IsFirstLoop)
        {
          IsSkipVisible = true;
          // The range comes from shared constants, so the text matches the limits enforced
          // elsewhere.
          StatusMessage = string.Format("Top Off Mode: Pressure is between {0} and {1} psia", E4700PressureConstants.MIN_TOP_OFF_PSIA, E4700PressureConstants.MAX_TOP_OFF_PSIA);
          _IsFirstLoop = false;
        }
      }
      catch (Exception e)
      {
        ErrorMessage = string.Format("{0} Error: {1}.", CurrentEvent, e.Message);
        IsSkipVisible = false;
        IsErrored = true;
      }
    }

    #endregion
  }
}
