/*
 * Filter codes for questions: -1 stands for all, and 0 to 2 each select one state.
 */
namespace TortaVia.NetTrmp.Common.Enums
{
    public enum ExerciseMode
    {
        全部 = -1,
        未做试题 = 2,
        正确试题 = 0,
        错误试题 = 1
    }
}
