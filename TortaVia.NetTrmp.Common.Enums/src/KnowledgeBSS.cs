/*
 * Same three names and values as Permissions.KnowledgeBBS, so keep both in step.
 */
namespace TortaVia.NetTrmp.Common.Enums
{
    public enum KnowledgeBSS
    {
        ShareInfo=1300100,
        AnswerInfo=1300200,
        ExpertInfo=1300300
    }
}
