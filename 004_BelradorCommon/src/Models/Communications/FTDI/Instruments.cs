/*
 * Instrument models that can sit behind an FTDI link; Nothing is value 0, so an unset field means
 * no instrument.
 */
namespace Belrador.Common.Models.Communications.FTDI
{
    public enum Instruments
    {
        Nothing,
        E3100,
        E4600,
        E4700,
        E5400,
        E7016C,
        E7016D,
        E7032,
        E7150,
        E7200,
        E7410,
        E7500,
        E7600,
        E7650,
        EOMNI,
        EOven,
        EOSPM
    }
}
