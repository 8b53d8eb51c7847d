/*
 * Lists the states a sequence entry can be in, with Blank as zero.
 */
namespace Belrador.MVVM.Modules.Sequence.Enums
{
    public enum SequenceStatus
    {
        Blank = 0,
        Queue,
        Repeat,
        Running,
        Completed,
        Skipped,
        Canceled,
    }
}
