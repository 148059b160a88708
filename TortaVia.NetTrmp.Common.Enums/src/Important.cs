namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 重要性
    /// </summary>
    public enum Important
    {
        /// <summary>
        /// 最低重要性
        /// </summary>
        Lowest = 10,
        /// <summary>
        /// 次低重要性
        /// </summary>
        Lower = 50,
        /// <summary>
        /// 中等重要性
        /// </summary>
        Medium = 100,
        /// <summary>
        /// 较高重要性
        /// </summary>
        Higher = 150,
        /// <summary>
        /// 最高重要性
        /// </summary>
        Highest = 200
    }
}
