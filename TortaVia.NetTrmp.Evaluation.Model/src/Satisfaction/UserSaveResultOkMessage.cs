/*
 * Message sent after a trainee has submitted a satisfaction questionnaire.
 */
namespace TortaVia.NetTrmp.Evaluation.Model.Satisfaction
{
    /// <summary>
    /// 消息：学员已提交满意度问卷
    /// </summary>
    public class UserSaveResultOkMessage
    {
        /// <summary>
        /// Set once from the full type name, so renaming or moving the class changes this
        /// identifier.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(UserSaveResultOkMessage).FullName;

        /// <summary>答卷人</summary>
        public string Username { get; set; }
        /// <summary>项目ID（培训的期次ID）</summary>
        public string ProjID { get; set; }
        /// <summary>项目ID2（培训实施ID）</summary>
        public string Proj2ID { get; set; }
    }
}
