/*
 * Declares an empty internal class with no members or logic.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    class SkillLevelModel
    {
    }
}
