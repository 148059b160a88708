namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 用户名与 4.0 平台用户ID的对应（表 UserIdRelation）
    /// </summary>
    public class UserIdRelation
    {
        /// <summary>用户名</summary>
        public string Username { get; set; }
        /// <summary>4.0 平台用户ID</summary>
        public int UserId { get; set; }
        /// <summary>删除标识：0 正常</summary>
        public int DelSign { get; set; }
    }
}
