namespace TortaVia.NetTrmp.Common.Enums
{
    /// <summary>
    /// 密码构成类型
    /// 规定：
    /// 范围：（2~31）*2， 62
    /// 最大为62
    /// </summary>
    public enum PasswordCharCategory
    {
        /// <summary>
        /// 大写字母
        /// </summary>
        CapitalLetters = 1,
        /// <summary>
        /// 小写字母
        /// </summary>
        LowercaseLetters = 2,
        /// <summary>
        /// 数字
        /// </summary>
        Digital = 4,
        /// <summary>
        /// 特殊字符
        /// </summary>
        SpecialCharacter = 8
    }
}
