/*
 * User context carried with queue messages. Clone and Copy make shallow copies with
 * MemberwiseClone. The CopyTo overloads copy all six properties onto a UserInfo or a derived
 * object, so a subclass instance can be filled from a base one.
 */
using System;

namespace TortaVia.NetTrmp40.Model
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public class UserInfo: ICloneable
    {
        public UserInfo()
        {

        }

        /// <summary>
        /// Token(Guid.Empty表示未登录)
        /// </summary>
        public Guid? TokenId { get; set; }

        /// <summary>
        /// 用户ID(0表示游客)
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 公司ID
        /// </summary>
        public int CompanyId { get; set; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public Guid CustomerId { get; set; }

        /// <summary>
        /// 客户的Token
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        public string Language { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// 复制(不复制明细数据)
        /// </summary>
        /// <returns></returns>
        public UserInfo Copy()
        {
            return Clone() as UserInfo;
        }

        /// <summary>
        /// 复制到
        /// </summary>
        public T CopyTo<T>() where T : UserInfo, new()
        {
            // The new() constraint lets a fresh T be created; any property that T adds keeps its
            // default value.
            var result = new T();
            CopyTo(result);
            return result;
        }

        /// <summary>
        /// 复制到
        /// </summary>
        public void CopyTo<T>(T item) where T : UserInfo
        {
            // Only the six UserInfo properties are assigned; any other property on the target is
            // left as it was.
            item.TokenId = TokenId;
            item.UserId = UserId;
            item.CompanyId = CompanyId;
            item.CustomerId = CustomerId;
            item.Language = Language;
            item.CustomerToken = CustomerToken;
        }
    }
}
