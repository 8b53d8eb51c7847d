namespace Belrador.IMS.Enums
{
    /// <summary>
    /// Commands for the IMS motion controller. IMSModel_New.ConvertToBuffer sends the member name
    /// itself as the command text, so the spelling is the protocol: S is the status request and
    /// StopMovement is sent as the single ENQ byte.
    /// </summary>
    public enum IMSCommands
    {
        S,
        StopMovement,
        ExecuteStepsGoto,
        ValvePosition,
        WhoAreYou
    }
}
