namespace Belrador.Common.Infrastructure.Enums
{
    public enum RestrictorTypes
    {
        /// <summary>
        /// Error is 0, so an unset restrictor reads as Error rather than Restrictor0 (no
        /// restrictor).
        /// </summary>
        Error,
        Restrictor0,    //No restrictor
        Restrictor1,    //Restrictor "1"
        Restrictor2,    //Restrictor "2"
        Restrictor3,    //Restrictor "3"
        Restrictor3Plus, //Restrictor "3+"
        Restrictor4,    //Restrictor "4"
        Restrictor4Plus, //Restrictor "4+"
        Restrictor5,    //Restrictor "5"
        Restrictor6,    //Restrictor "6"
        Restrictor7     //Restrictor "7"
    }
}
