/*
 * Wraps a single shared data-access object for certificate fill-in records, exposing static
 * create, update, delete, existence and search calls that forward to it. Single-record reads go
 * through Search filtered by FillinID, and GetModelByCache puts the in-process cache in front of
 * that read. The fill-in importer in this namespace writes its checked rows through
 * ImportMuliDataTran as one batch. Every method needs a customerToken, which is passed straight to
 * the data layer along with the other arguments.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apply;
using TortaVia.NetTrmp.TrainPlan.Model.Certificate;
using Newtonsoft.Json;
using NPOI.SS.Formula.Functions;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply
{
    /// <summary>
    /// 人员定义 证书录入
    /// </summary>
    public static class CertificateFillin_Info

    {
        /// <summary>
        /// One data-access instance is created when the class is first used and shared by all the
        /// static methods.
        /// </summary>
        static readonly ICertificatefillinInfo dal = DataAccess.CreatDalInstace<ICertificatefillinInfo>();

        #region 基本方法区

        /// <summary>
        /// All four values, including a null CompanyID or DueDate, are forwarded unchanged to the
        /// data layer.
        /// </summary>
        static public bool Exists(string customerToken, Guid FillinID, string CompanyID = null, DateTime? DueDate = null)
        {
            return dal.Exists(customerToken, FillinID, CompanyID, DueDate);
        }

        /// <summary>
        /// Nothing here sets FillinID, CreateTime or Creator, so callers fill them in first, as the
        /// fill-in importer does before queuing a record.
        /// </summary>
        static public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info model)
        {
            return dal.Add(customerToken, model);
        }

        static public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// Deletes by FillinID alone, with no company or date filter.
        /// </summary>
        static public bool Delete(string customerToken, Guid FillinID)
        {
            return dal.Delete(customerToken, FillinID);
        }

        static public TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info GetModel(string customerToken, Guid FillinID)
        {
            // Returns the first match, or null when the search returns no rows.
            var list = Search<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info>(customerToken, FillinID: FillinID);
            // If the search returns several rows for the same FillinID, only the first is used.
            if (list.Count > 0)
                return list[0];
            return null;
        }

        static public TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info GetModelByCache(string customerToken, Guid FillinID, string CompanyID = null, DateTime? DueDate = null)
        {
            // The key includes only FillinID; CompanyID and DueDate do not change the key, so
            // calls that differ only in those get the same cached model.
            string cacheKey = "CertificateFillin_InfoModel-" + FillinID;
            // The lambda ignores its key argument and loads through GetModel with the token and id
            // captured from this call.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key =>
            {
                return GetModel(customerToken, FillinID);
            }
            );
        }

        #endregion 基本方法区

        #region 扩展方法区
        #region 复数Search

        /// <summary>
        /// Every filter is optional; a null one is passed through to the data layer as is.
        /// </summary>
        static public List<T> Search<T>(string customerToken, Guid? FillinID = null, Guid? ApplyID = null, string CompanyID = null, string CompanyName = null, int? Sources = null, string CertificateNo = null, string CertificeteName = null, string Authority = null, string ObtainType = null, string Level = null, string Category = null, float? Score = null, string CertificateID = null, DateTime? InitialDate = null, DateTime? DueDate = null, string ImpChargerID = null, string ImpChargerPhone = null, string PlanChargerID = null, int? AuditState = null, Guid? TypeID = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, string Remark = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info, new()
        {
            // Arguments are passed by position, so their order must match the data layer's Search
            // signature exactly; adding a filter means changing both lists in step.
            return dal.Search<T>(customerToken, FillinID, ApplyID, CompanyID, CompanyName, Sources, CertificateNo, CertificeteName, Authority, ObtainType, Level, Category, Score, CertificateID, InitialDate, DueDate, ImpChargerID, ImpChargerPhone, PlanChargerID, AuditState, TypeID, ViewFormId, EditFormId, ExtendData, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }
        /// <summary>
        /// Unlike Search, this takes Score as Decimal rather than float, has no ApplyID filter and
        /// returns an untyped DataTable instead of models.
        /// </summary>
        static public DataTable GetList(string customerToken, Guid? FillinID = null, string CompanyID = null, string CompanyName = null, int? Sources = null, string CertificateNo = null, string CertificeteName = null, string Authority = null, string ObtainType = null, string Level = null, string Category = null, Decimal? Score = null, string CertificateID = null, DateTime? InitialDate = null, DateTime? DueDate = null, string ImpChargerID = null, string ImpChargerPhone = null, string PlanChargerID = null, int? AuditState = null, Guid? TypeID = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, string Remark = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null)
        {
            return dal.GetList(customerToken, FillinID, CompanyID, CompanyName, Sources, CertificateNo, CertificeteName, Authority, ObtainType, Level, Category, Score, CertificateID, InitialDate, DueDate, ImpChargerID, ImpChargerPhone, PlanChargerID, AuditState, TypeID, ViewFormId, EditFormId, ExtendData, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, pageInfo);
        }


        #endregion 复数Search
        /// <summary>
        /// 获取证书录入信息
        /// </summary>
        /// <param name="customerToken">可指定数据库</param>
        /// <param name="FillinID">录入id</param>
        /// <returns></returns>
        public static DataTable GetFillinInfo(string customerToken, Guid? FillinID )
        {
            // A null FillinID is forwarded as is.
            return dal.GetFillinInfo(customerToken, FillinID);
        }

        /// <summary>
        /// 导入多条数据 包含事务
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="infos"></param>
        /// <returns></returns>
        public static bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info> infos)
        {
            // The data layer writes the whole list as one transaction; callers treat false as
            // meaning nothing was saved.
            return dal.ImportMuliDataTran(customerToken, infos);
        }

        #endregion 扩展方法区
    }
}
