namespace Belrador.Common.Support.Valves.EightPortValve
{
    using System;
    using System.ComponentModel;

    using Belrador.Common.Support.Valves.Base;
    using Belrador.Common.Support.Valves.ValveParametersBase;
    using Belrador.IMS.Enums;

    /// <summary>
    /// Control for eight port valves.
    /// </summary>
    public class EightPortValveController : ValveControllerBase
    {
        /// <summary>
        /// Steps per volt of difference. One list slot is 0.3125 V, which gives 43937.5 steps;
        /// Convert.ToInt64 rounds that to 43938.
        /// </summary>
        private const double VALVE_STEP_MULTIPLE = 140600;

        /// <summary>
        /// Initializes a new instance of the <see cref="EightPortValveController"/> class.
        /// </summary>
        /// <param name="valveParameters">
        /// The valve parameters.
        /// </param>
        public EightPortValveController(ValveParametersModelBase valveParameters)
            : base(valveParameters)
        {
            // Without an MForce model, no communication tracking is wired up.
            if (ValveParameters.MForceModel != null)
            {
                SetMessageIfNotCommunicating();
                // Keeps the not-communicating message in step with the link state.
                ValveParameters.MForceModel.PropertyChanged += this.MForceModel_PropertyChanged;
            }
        }

        protected EightPortValveParametersModel ValveParameters
        {
            get { return (EightPortValveParametersModel)base.ValveParameters; }
        }

        /// <summary>
        /// Get current position of valve by getting current position and convert to string for view
        /// </summary>
        /// <param name="currentVoltage">
        /// The current Voltage.
        /// </param>
        /// <returns>
        /// Current position as string.
        /// </returns>
        public override string GetCurrentPosition(double currentVoltage)
        {
            // Unknown shows as "Unknown", and readings at or below 0.07 V show as "0".
            return EightPortValvePositionsConverter.ConvertToString(this.GetCurrentEightPortPosition(currentVoltage));
        }

        /// <summary>
        /// Gets the target voltage.
        /// </summary>
        /// <param name="position">
        /// The position.
        /// </param>
        /// <returns>
        /// Target voltage as a double
        /// </returns>
        public override double GetTargetVoltage(int position)
        {
            // Integers without a position map to Unknown, whose target is 0 V.
            var eightPortPosition = EightPortValvePositionsConverter.GetPositionFromInt32(position);
            return EightPortValvePositionsHelper.GetTargetVoltage(eightPortPosition);
        }

        protected override int GetCurrentPositionAsInt(double currentVoltage)
        {
            var currentEightPortPosition = this.GetCurrentEightPortPosition(currentVoltage);
            return EightPortValvePositionsConverter.ConvertToInt32(currentEightPortPosition);
        }

        protected override long GetStepsToMove(double targetVoltage, double currentVoltage)
        {
            return Convert.ToInt64(VALVE_STEP_MULTIPLE * GetVoltageDifference(currentVoltage, targetVoltage));
        }

        private EightPortValvePositions GetCurrentEightPortPosition(double currentVoltage)
        {
            return EightPortValvePositionsHelper.GetCurrentPosition(currentVoltage);
        }

        private void MForceModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsCommunicating changes are passed on.
            if (e.PropertyName.Equals("IsCommunicating"))
            {
                this.SetMessageIfNotCommunicating();
                OnPropertyChanged(e.PropertyName);
            }
        }

        private void SetMessageIfNotCommunicating()
        {
            if (!this.IsCommunicating)
            {
                this.ValveStatusMessage = NOT_COMMUNICATING_ERROR_MESSAGE;
            }
            else if (!string.IsNullOrEmpty(ValveStatusMessage) && ValveStatusMessage.Equals(NOT_COMMUNICATING_ERROR_MESSAGE))
            {
                this.ValveStatusMessage = string.Empty;
            }
        }
    }
}
