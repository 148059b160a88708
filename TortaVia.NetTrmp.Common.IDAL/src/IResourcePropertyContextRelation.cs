/*
 * Data-access contract for links between a resource and extended-property values: single-record
 * operations by RelationId, a search with IsSearch… flags, a bulk save for one resource, and a
 * lookup of one property's linked values for a resource.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.IDAL
{
    /// <summary>
    /// 数据访问接口：资源与扩展属性值的关联
    /// </summary>
    public interface IResourcePropertyContextRelation
    {
        bool Exists(Guid RelationId);
        bool Add(TortaVia.NetTrmp.Common.Model.ResourcePropertyContextRelation model);
        bool Update(TortaVia.NetTrmp.Common.Model.ResourcePropertyContextRelation model);
        bool Delete(Guid RelationId);
        DataTable Search(Guid? RelationId,bool IsSearchResourceCategory,int? ResourceCategory,bool IsSearchResourceId,Guid? ResourceId,bool IsSearchPropertyContext,Guid? PropertyContext,bool IsSearchPropertyId,Guid? PropertyId,bool IsSearchCreator,string Creator,bool IsSearchCreateTime,DateTime? CreateTime,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchDeleteSign,int? DeleteSign,PageInfo pageInfo);
        /// <summary>
        /// The dictionary maps each property ID to the list of context IDs linked to the resource,
        /// and userId is passed with the save. Nothing is returned.
        /// </summary>
        void SaveRelation(Guid resourceId, int resourceCategory, Dictionary<Guid, List<Guid>> relatedPropertyContext, string userId);
        DataTable GetRelatedContext(Guid propertyId, Guid resourceId);
    }
}
