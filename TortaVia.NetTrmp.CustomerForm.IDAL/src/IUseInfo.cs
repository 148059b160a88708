/*
 * Storage contract for form-use rules. It has a general filtered search, and a target lookup that
 * returns only rules shared with a given user and company.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.CustomerForm.IDAL
{
    using Model = TortaVia.NetTrmp.CustomerForm.Model.UseInfo;

    /// <summary>
    /// 接口层：表单使用规则 UseInfo
    /// </summary>
    public interface IUseInfo
    {
        /// <summary>
        /// UseId is required. The other arguments narrow the match only when they are given.
        /// </summary>
        bool Exists(Guid UseId, Guid? DirectShareId, string TargetName, DateTime? CreatTime);

        bool Add(Model model);

        bool Update(Model model);

        /// <summary>软删除（DelSign 置为 1）</summary>
        bool Delete(Guid UseId);

        /// <summary>
        /// This overload filters on columns, and null arguments are ignored. The three-argument
        /// overload matches by target and share visibility.
        /// </summary>
        List<T> Search<T>(Guid? UseId, Guid? DirectShareId, int? Priority, string TargetName, Guid? EditFormId, Guid? ViewFormId,
                          string Remark, string CreatId, DateTime? CreatTime, PageInfo pageInfo = null) where T : Model, new();

        /// <summary>目标名下、对该用户与企业共享可见的规则</summary>
        List<T> Search<T>(string target, string username, string companyId) where T : Model, new();
    }
}
