namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 文件记录状态
    /// </summary>
    public enum UploadFolderCategory
    {
        /// <summary>
        /// 临时文件
        /// </summary>
        Temporary = 0,
        /// <summary>
        /// 题库附件
        /// </summary>
        QuestionAttach = 2
    }
}
