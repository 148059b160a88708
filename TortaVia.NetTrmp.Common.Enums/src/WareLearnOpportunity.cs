/*
 * Learning-context codes in which -1 is InVilad and zero is Course, so a default value means
 * Course rather than invalid. Values 7 to 9 are unused.
 */
namespace TortaVia.NetTrmp.Common.Enums
{
    public enum WareLearnOpportunity
    {
        InVilad = -1,
        Course = 0,
        TrainClass = 1,
        PositionKnowledge = 2,
        TrainTask = 3,
        NetSim = 4,
        OnlineBook = 5,
        PositionTemplate = 6,
        SafetyTrainingStudyClass=10,
        SafetyTrainingActivity = 11,
        SafetyTrainingDisplayBoard=12,

        /// <summary>
        /// 达标岗位学习
        /// </summary>
        RequireKnowledge=13,


        /// <summary>
        /// 达标岗位课程
        /// </summary>
        RequireCourse=14

    }
}
