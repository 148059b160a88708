/*
 * Static entry point for form-use rules, built on a single SQL Server data-access instance. Search
 * passes its filters straight through. GetModelForTarget picks the rule that the data layer
 * reports as shared with this user and company and that has the highest Priority for the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.IDAL;

namespace TortaVia.NetTrmp.CustomerForm.BLL
{
    using Model = TortaVia.NetTrmp.CustomerForm.Model.UseInfo;

    /// <summary>
    /// 表单使用规则（主库 CustomerForm_UseInfo）：目标在哪个共享范围内用哪张编辑/查看表单。
    /// </summary>
    public static class UseInfo
    {
        /// <summary>
        /// This instance is created once, when the type loads, and every call shares it.
        /// </summary>
        private static readonly IUseInfo dal = new SQLServerDAL.UseInfo();

        /// <summary>
        /// 按条件查询未删除的规则；null 的条件不参与，TargetName、Remark、CreatId 按 LIKE 匹配。
        /// </summary>
        public static List<T> Search<T>(Guid? UseId = null, Guid? DirectShareId = null, int? Priority = null, string TargetName = null,
            Guid? EditFormId = null, Guid? ViewFormId = null, string Remark = null, string CreatId = null, DateTime? CreatTime = null,
            PageInfo pageInfo = null) where T : Model, new()
        {
            return dal.Search<T>(UseId, DirectShareId, Priority, TargetName, EditFormId, ViewFormId, Remark, CreatId, CreatTime, pageInfo);
        }

        /// <summary>
        /// 该用户（及其企业）可用的、目标名下优先级最高的规则；没有时为 null。
        /// </summary>
        public static Model GetModelForTarget(string target, string username, string companyId)
        {
            // Returns null when no rule is visible. Among equal priorities, the first row in
            // database order wins.
            return SearchForTarget(target, username, companyId).FirstOrDefault();
        }

        /// <summary>
        /// 目标名下对该用户共享可见的规则，Priority 大者在前。
        /// </summary>
        internal static List<Model> SearchForTarget(string target, string username, string companyId)
        {
            // A blank target returns an empty list without running a query.
            if (string.IsNullOrWhiteSpace(target)) return new List<Model>();
            // The data-layer overload returns rows in no set order, so the sort here decides which
            // rule wins. OrderByDescending is stable, so rows with equal Priority keep their
            // database order.
            return dal.Search<Model>(target, username, companyId).OrderByDescending(p => p.Priority).ToList();
        }
    }
}
