/*
 * Holds the step for five seconds on a time-based progress bar, then records the current pressure
 * and computes the dilution sequence. The top-off flag from the constructor is passed to that
 * calculation. Each Tick derives progress from the base Elapsed time, and the final tick stops the
 * timer.
 */
using System;
using Belrador.Common.Models.Communications;
using Belrador.MVVM.Commands;
using Belrador.Common.Support.Timers;
using ValleTor.Enums;
using ValleTor.Models.Instruments;
using ValleTor.Models.Methods;
using ValleTor.ViewModels.Steps.ViewModelBase;
using Belrador.Common.Models.SL2;

namespace ValleTor.ViewModels.Steps.StandardsPrep
{
  internal class ValidateMethod : StepViewModelBase
  {
    /// <summary>
    /// Passed to CalculateDilutionSequence to choose between top-off and normal sequencing.
    /// </summary>
    private readonly bool _IsTopOff;

    #region Constructors

    public ValidateMethod(RunParametersModel runParametersModel, bool isTopOff, string currentEvent = "ValidateMethod")
      : base(runParametersModel, currentEvent)
    {
      _IsTopOff = isTopOff;
      Initialize();
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// End run
    /// </summary>
    /// <returns></returns>
    protected override StatusObject Finish()
    {
      StopTimer();
      ShutOffAllChannels();
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    protected override StatusObject Skip()
    {
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    protected override StatusObject Start()
    {
      return new StatusObject(Belrador.Common.Models.Communications.Status.Success);
    }

    #endregion

    private void Initialize()
    {
      IsTimeOutEnabled = true;
      TimeOutMinutes = 60;
      SetTickAction(Tick);
    }

    #region Event Handlers

    private void Tick()
    {
      /*
       * Dont do anything else if there's an error
       */
      if (IsCancelled ||
        IsErrored)
        return;

      SendLinkActive();

      // Progress is elapsed seconds as a share of five, capped at 100. At 2 seconds it shows 40
      // and "Calculating", and at 3 seconds it shows 60 and "Validating".
      try
      {
        // Update progress bar
        double secondsElapsed = Elapsed.TotalSeconds;
        // this method needs 5 seconds to setup.

        double percentComplete = 100 * (secondsElapsed / 5);

        string status = "Calculating - Please wait...";
        if (percentComplete > 50)
        {
          status = "Validating - Please wait...";
        }

        StatusMessage = status;

        if (percentComplete > 100)
          percentComplete = 100;

        PercentageComplete = percentComplete;

        if (percentComplete < 100)
          return;

        // record pressure final again, and calculate the dilution sequence, depending on the pressure
        MethodViewModel.CurrentPsia = Math.Round(PressureAverage, 3);
        // Reads the pressure first, because the dilution sequence depends on
        // MethodViewModel.CurrentPsia.
        MethodViewModel.CalculateDilutionSequence(_IsTopOff);

        // Stop Timer. 
        StopTimer();
      }
      catch (Exception e)
      {
        ErrorMessage = string.Format("{0} Error: {1}.", CurrentEvent, e.Message);
        IsErrored = true;
      }
    }

    #endregion

    /// <summary>
    /// Sets channel 1's target to 2 psia, or to one above the current average when the average is
    /// already higher. For example, an average of 3.2 gives a target of 4.2. The psid is then the
    /// target minus the initial pressure.
    /// </summary>
    private void AdjustPrepressurizeForLowDilutionFactor()
    {
      MethodViewModel.Channel1.TargetPsia = 2;
      if (MethodViewModel.Channel1.TargetPsia < PressureAverage)
        MethodViewModel.Channel1.TargetPsia = PressureAverage + 1;
      MethodViewModel.Channel1.TargetPsid = MethodViewModel.Channel1.TargetPsia -
                                            MethodViewModel.Channel1.InitialPsia;
    }
  }
}
