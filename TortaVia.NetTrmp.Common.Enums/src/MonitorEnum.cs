/*
 * Three monitoring codes whose values are spread apart rather than forming a consecutive range.
 */
namespace TortaVia.NetTrmp.Common.Enums
{
    public enum MonitorEnum
    {
        Examination = 340100,
        TrainingCourse = 320100,
        LearningTasks=320200
    }
}
