/*
 * Data-access contract for a tree of management skill types keyed by MSId. Nodes are read singly,
 * by their text under a parent, or as a parent's children, and Move changes a node's position by
 * index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.IDAL
{
    /// <summary>
    /// 数据访问接口：管理技能类型
    /// </summary>
    public interface IManageSkillType
    {
        bool Exists(Guid MSId);
        bool Add(TortaVia.NetTrmp.Common.Model.ManageSkillType model);
        /// <summary>
        /// The bool overload chooses whether the order index is set automatically.
        /// </summary>
        bool Add(TortaVia.NetTrmp.Common.Model.ManageSkillType model, bool bAutoSetOrderIndex);
        bool Update(TortaVia.NetTrmp.Common.Model.ManageSkillType model);
        bool Delete(Guid MSId);
        TortaVia.NetTrmp.Common.Model.ManageSkillType GetModel(Guid MSId);
        /// <summary>
        /// Looks up a node by its text within one parent.
        /// </summary>
        TortaVia.NetTrmp.Common.Model.ManageSkillType GetModel(string mstext, Guid parentMSId);
        DataTable GetListByParentId(Guid gParentId);
        /// <summary>
        /// Moves msId from position idxSrc to idxTarget.
        /// </summary>
        bool Move(Guid msId, int idxSrc, int idxTarget);
    }
}
