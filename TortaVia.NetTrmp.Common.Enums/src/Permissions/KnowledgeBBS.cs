/*
 * Values match the KnowledgeBSS enum member for member, so casts between the two line up.
 */
namespace TortaVia.NetTrmp.Common.Enums.Permissions
{
    /// <summary>
    /// 知识论坛权限
    /// </summary>
    public enum KnowledgeBBS
    {
        ShareInfo = 1300100,
        AnswerInfo = 1300200,
        ExpertInfo = 1300300
    }
}
