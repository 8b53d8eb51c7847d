namespace Belrador.Common.Support.Valves.TwoWayValves
{
    using System;

    using Belrador.Common.Support.Valves.Base;
    using Belrador.IMS.Enums;

    /// <summary>
    /// Drives a two-way valve one call at a time. Each SetPosition call takes a fresh voltage
    /// reading and then reports an error, waits, issues one move, or reports the target reached.
    /// Its bands, target voltages and step count are the two-way ones of TwoWayValveController.
    /// </summary>
    public class TwoWaySixPortValveController : TwoWayValveController, IValveControllerBase
    {
        private TwoWayValveParametersModel _TwoWayValveParametersModel;

        public TwoWaySixPortValveController(TwoWayValveParametersModel valveParametersModel)
            : base(valveParametersModel)
        {
            _TwoWayValveParametersModel = valveParametersModel;
        }

        private TwoWayValveParametersModel TwoWayValveParametersModel
        {
            get { return _TwoWayValveParametersModel; }
        }

        /// <summary>
        /// Bands are tested in order and the first match wins. Readings beyond either stall voltage
        /// count as that end position, and readings between bands give "Unknown".
        /// </summary>
        public string Position(double voltage)
        {
            if ((voltage <= UpperStallVoltage) & (voltage >= UpperFlowVoltage))
            {
                return TwoWayValveParametersModel.UpperVoltageName;
            }
            else if ((voltage <= UpperOffVoltage) & (voltage >= LowerOffVoltage))
            {
                return "Off";
            }
            else if ((voltage <= LowerFlowVoltage) & (voltage >= LowerStallVoltage))
            {
                return TwoWayValveParametersModel.LowerVoltageName;
            }
            else if (voltage <= LowerStallVoltage)
            {
                return TwoWayValveParametersModel.LowerVoltageName;
            }
            else if (voltage >= UpperStallVoltage)
            {
                return TwoWayValveParametersModel.UpperVoltageName;
            }

            return "Unknown";
        }

        public bool SetPosition(TwoWayValvePositions position, double voltage)
        {
            // This looks to be some strange method for closed loop controlling the motor to a specific valve position
            // It is constantly being called and checking where the valve position is...

            // 1. Check Loop Count, if we looped to long, return error.
            if (AttemptCount > MaxAttemptsCount)
            {
                ValveStatusMessage = string.Format("Error On Loop Valve. LV:{0}", voltage);
                IsValveErrored = true;
                ResetValveCounters();
                return false;
            }

            // 2. Allow the Valve to cool
            else if (Cycles > 0 && Cycles < TwoWayValveParametersModel.MaxCyclesCount)
            {
                ValveStatusMessage = string.Format("Waiting on Cycle: {0} Attempt: {1}", Cycles, AttemptCount);

                // Only a failed move sets Cycles, so this wait always follows a move. With
                // MaxCyclesCount 10, the calls at Cycles 1 to 9 wait and the next one re-reads the
                // position.
                Cycles += 1;
                return false;
            }

            // 3. Set the valve position, if we are not at our target
            else if (SetValvePosition(position, voltage))
            {
                ResetValveCounters();
                IsValveMoveFinished = true;
                return true;
            }
            else
            {
                // Each move counts as an attempt. Once AttemptCount exceeds MaxAttemptsCount, the
                // next call reports an error instead of moving.
                AttemptCount += 1;
                Cycles = 1;
                return false;
            }
        }

        private bool SetValvePosition(TwoWayValvePositions position, double voltage)
        {
            double target = 0;
            double stepsToMove = 0;
            // This classification repeats the bands in Position, so change both together.
            TwoWayValvePositions currentPosition = 0;

            if ((voltage <= UpperStallVoltage) & (voltage >= UpperFlowVoltage))
            {
                currentPosition = TwoWayValvePositions.Upper;
            }
            else if ((voltage <= UpperOffVoltage) & (voltage >= LowerOffVoltage))
            {
                currentPosition = TwoWayValvePositions.Off;
            }
            else if ((voltage <= LowerFlowVoltage) & (voltage >= LowerStallVoltage))
            {
                currentPosition = TwoWayValvePositions.Lower;
            }
            else if (voltage <= LowerStallVoltage)
            {
                currentPosition = TwoWayValvePositions.Lower;
            }
            else if (voltage >= UpperStallVoltage)
            {
                currentPosition = TwoWayValvePositions.Upper;
            }
            else
            {
                currentPosition = TwoWayValvePositions.Unknown;
            }

            // If where we are heading is not the reading we have now, step forward.
            switch (position)
            {
                // Unknown keeps a target of 0.
                case TwoWayValvePositions.Upper:
                    target = TargetUpper;
                    break;
                case TwoWayValvePositions.Lower:
                    target = TargetLower;
                    break;
                case TwoWayValvePositions.Off:
                    target = TargetOff;
                    break;
            }

            // See if we are not at the exact position we should be, if so, keep going.
            if ((currentPosition != position))
            {
                // Check windows of flow
                if (Math.Abs(target - voltage) <= .07)
                {
                    // Get close enough, we are in the window
                }
                else
                {
                    // 145000 steps per volt, positive when the reading is above the target. A 2.5
                    // V reading with a 2.0 V target gives 72500.
                    stepsToMove = Convert.ToInt64(145000 * (voltage - target));
                    // When the sign flips from the previous move, 18000 extra steps are added in
                    // the new direction. For example, -50000 after a positive move becomes -68000.
                    if (stepsToMove < 0 & MoveDirection == 1) stepsToMove = stepsToMove - 18000;
                    if (stepsToMove > 0 & MoveDirection == -1) stepsToMove = stepsToMove + 18000;
                    if (stepsToMove < 0) MoveDirection = -1;
                    if (stepsToMove > 0) MoveDirection = 1;
                    WriteCommand(IMSCommands.ValvePosition, Convert.ToString(stepsToMove));
                    return false;
                }
            }
            else
            {
                // Inside the right band the valve is only nudged when it is past tolerance on one
                // side: Lower when above its target, Upper when below it, and Off either way with
                // a wider 0.08 V margin. These moves leave MoveDirection unchanged.
                if ((position == TwoWayValvePositions.Lower) & (target < voltage) & (Math.Abs(target - voltage) >= .04))
                {
                    stepsToMove = Convert.ToInt64(145000 * (voltage - target));
                    WriteCommand(IMSCommands.ValvePosition, Convert.ToString(stepsToMove));
                    return false;
                }
                else if ((position == TwoWayValvePositions.Upper) & (target > voltage) & (Math.Abs(target - voltage) >= .04))
                {
                    stepsToMove = Convert.ToInt64(145000 * (voltage - target));
                    WriteCommand(IMSCommands.ValvePosition, Convert.ToString(stepsToMove));
                    return false;
                }
                else if ((position == TwoWayValvePositions.Off) & (target > voltage) & (Math.Abs(target - voltage) >= .08))
                {
                    stepsToMove = Convert.ToInt64(145000 * (voltage - target));
                    WriteCommand(IMSCommands.ValvePosition, Convert.ToString(stepsToMove));
                    return false;
                }
                else if ((position == TwoWayValvePositions.Off) & (target < voltage) & (Math.Abs(target - voltage) >= .08))
                {
                    stepsToMove = Convert.ToInt64(145000 * (voltage - target));
                    WriteCommand(IMSCommands.ValvePosition, Convert.ToString(stepsToMove));
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // Reached when the band is wrong but the reading is within 0.07 V of the target, which
            // counts as arrived.
            return true;
        }
    }
}
