/*
 * Study state codes in which zero is InValid, so an unset value reads as invalid.
 */
namespace TortaVia.NetTrmp.Common.Enums
{
    public enum StudyStatus
    {
        InValid =0,
        OnGoing = 1,
        Paused = 2,
        Stoped = 3
    }
}
