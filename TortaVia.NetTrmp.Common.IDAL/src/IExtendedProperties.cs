/*
 * Data-access contract for extended properties keyed by PropertyId: existence checks, add, update,
 * delete and search. Search pairs most criteria with an IsSearch… flag. Two listing queries take
 * the same arguments and are filtered by customer, name, creator and category.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.IDAL
{
    /// <summary>
    /// 数据访问接口：扩展属性
    /// </summary>
    public interface IExtendedProperties
    {
        bool Exists(Guid PropertyId);
        bool Add(TortaVia.NetTrmp.Common.Model.ExtendedProperties model);
        bool Update(TortaVia.NetTrmp.Common.Model.ExtendedProperties model);
        bool Delete(Guid PropertyId);
        /// <summary>
        /// RelatedCustomer is a plain int, unlike the nullable criteria around it, so a value must
        /// be passed even when IsSearchRelatedCustomer is false.
        /// </summary>
        DataTable Search(Guid? PropertyId, bool IsSearchPropertyName, string PropertyName, bool IsSearchRelatedResource, string RelatedResource, bool IsSearchDeleteSign, int? DeleteSign, bool IsSearchCreator, string Creator, bool IsSearchCreateTime, DateTime? CreateTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchSignificanceLevel, int? SignificanceLevel, bool IsSearchOrderIndex, int? OrderIndex, bool IsSearchAllowMulti, int? AllowMulti, bool IsSearchIsMandatory, int? IsMandatory, bool IsSearchRelatedCustomer, int RelatedCustomer, bool IsSearchCreateCustomer, int? CreateCustomer, PageInfo pageInfo);
        /// <summary>
        /// Takes the same arguments as GetManageableProperties; the two differ only in which set of
        /// properties they list.
        /// </summary>
        DataTable GetAvailableProperties(int customerId, string propertyName, string creatorId, string creatorName, int category, PageInfo pageInfo);
        DataTable GetManageableProperties(int customerId, string propertyName, string creatorId, string creatorName, int category, PageInfo pageInfo);
    }
}
