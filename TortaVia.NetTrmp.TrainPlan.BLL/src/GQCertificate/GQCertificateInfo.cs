/*
 * Business layer for certificate records, where each method goes through one data-access object
 * for IGQCertificateInfo, created once per process, with in-process caching added on top. A single
 * model is cached under a key built from the customer token and the ID. Update and Delete remove
 * that key before writing, so the next GetModelByCache reloads from storage. GetModel and
 * GetModelByCache both read through Search and take its first row. GetListBySearch maps a
 * DataTable result to models, fills person fields from a people dictionary shared by all calls,
 * and drops rows whose user is not in that dictionary.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    /// <summary>
    /// 证件管理
    /// </summary>
    public static class GQCertificateInfo
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every caller; each method
        /// below that reaches storage goes through it.
        /// </summary>
        private static readonly IGQCertificateInfo dal = DataAccess.CreatDalInstace<IGQCertificateInfo>();

        /// <summary>
        /// 添加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo model)
        {
            // Unlike Update and Delete, this removes no cache key before writing.
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新证件管理
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo model)
        {
            // Removes the key that GetModelByCache uses for this token and ID, so a later cached
            // read goes to storage and sees the change rather than the model held in memory.
            DeleteCache(customerToken, model.ID);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除证件管理
        /// </summary>
        public static bool Delete(string customerToken, Guid ID)
        {
            // Evicts the cached model first, so a later GetModelByCache does not return the
            // deleted record from memory.
            DeleteCache(customerToken, ID);
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 获取一个 <see cref="GQCertificateInfo"/>Model
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo GetModel(string customerToken, Guid ID, string UserName = null, string CompanyID = null)
        {
            // Calls Search with only ID and the optional filters set and returns the first match.
            // The result is null when nothing matches, and the ?. also yields null if Search
            // itself returns null.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>(customerToken, ID: ID, UserName: UserName, CompanyID: CompanyID)?.FirstOrDefault();
        }

        /// <summary>
        /// 删除缓存
        /// </summary>
        public static void DeleteCache(string customerToken, Guid ID)
        {
            //证件管理（TortaVia.TrainPlan.Model.GQCertificate.GQCertificateInfo）单个Model的缓存key键
            var InfoModelCacheKey = "InfoModel-" + customerToken + "-" + ID;
            // 删除证件管理（TortaVia.TrainPlan.Model.GQCertificate.GQCertificateInfo）单个Model的缓存
            NetTrmpEnvironment.InProcessCache.Remove(InfoModelCacheKey);
        }

        /// <summary>
        /// 根据缓存获取一个 <see cref="GQCertificateInfo"/>Model
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo GetModelByCache(string customerToken, Guid ID, string UserName = null, string CompanyID = null)
        {
            //证件管理（TortaVia.TrainPlan.Model.GQCertificate.GQCertificateInfo）单个Model的缓存key键
            var InfoModelCacheKey = "InfoModel-" + customerToken + "-" + ID;
            // The key is built from customer token and ID; only unfiltered lookups are cached, and
            // calls with UserName or CompanyID read from storage so their filter is always applied.
            if (UserName != null || CompanyID != null)
            {
                return GetModel(customerToken, ID, UserName, CompanyID);
            }
            // On a miss, the factory runs GetModel with no filters and its result is held under
            // the key. A hit returns the held model without touching storage.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(InfoModelCacheKey, key => GetModel(customerToken, ID));
        }

        /// <summary>
        /// 搜索查询证件管理表
        /// </summary>
        /// <param name="customerToken">参数说明...</param>
        /// <param name="ID">唯一标识</param>
        /// <param name="UserName">人员标识</param>
        /// <param name="CompanyID">所属单位</param>
        /// <param name="Sources">证件来源（0：外部添加；1：内部证件添加；2：外部证件添加；3：内外流程添加）</param>
        /// <param name="CertificateNo">证件编码</param>
        /// <param name="CertificeteName">证件名称</param>
        /// <param name="Authority">颁发机构</param>
        /// <param name="Level">证件等级</param>
        /// <param name="Category">类别(0:单位；1：岗位)</param>
        /// <param name="Score">成绩</param>
        /// <param name="CertificateID">证书编号</param>
        /// <param name="InitialDate">初始取得日期</param>
        /// <param name="DueDate">到期日期</param>
        /// <param name="ViewFormId">单据查看页完整URL</param>
        /// <param name="EditFormId">单据修改页完整URL</param>
        /// <param name="ExtendData">扩展数据</param>
        /// <param name="Remark">备注</param>
        /// <param name="DeleteSign">删除标记</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">更新人</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="pageInfo">分页信息</param>
        public static List<T> Search<T>(string customerToken, Guid? ID = null, string UserName = null, string RealName = null, string CompanyID = null, string CompanyName = null, int? Sources = null, string CertificateNo = null, string CertificeteName = null, string Authority = null, string Level = null, string Category = null, decimal? Score = null, string CertificateID = null, DateTime? InitialDate = null, DateTime? DueDate = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, string Remark = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, string operationType = null, string project = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo, new()
        {
            // Straight pass-through: any filter left null reaches the data layer as null, and that
            // layer decides how nulls and pageInfo are applied.
            return dal.Search<T>(customerToken, ID, UserName, RealName, CompanyID, CompanyName, Sources, CertificateNo, CertificeteName, Authority, Level, Category, Score, CertificateID, InitialDate, DueDate, ViewFormId, EditFormId, ExtendData, Remark, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, operationType, project, pageInfo);
        }

        /// <summary>
        /// 获取查询列表
        /// </summary>
        /// <param name="customerToken">公司标识</param>
        /// <param name="CompanyID">公司Id</param>
        /// <param name="searchText">查询条件(姓名/人员编号)</param>
        /// <param name="startData">查询开始日时间</param>
        /// <param name="endDate">查询截止日时间</param>
        /// <param name="isOverdue">是否证件过期：0：未过期；1：已过期；默认为-1</param> 
        /// <param name="cardType">证件类型（0：内部证件；1：外部证件；默认为null）</param> 
        /// <param name="yearInfo">年份</param> 
        /// <param name="level">证件等级</param> 
        /// <param name="operationType">作业属性</param> 
        /// <param name="project">专业类型</param> 
        /// <param name="obation">证件类型</param> 
        /// <param name="sPeopleType">人员类型</param> 
        /// <param name="sPosition">人员岗位</param> 
        /// <returns></returns>
        public static List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo> GetListBySearch(string customerToken, string CompanyID, string searchText, PageInfo pageInfo, DateTime startData, DateTime endDate, int isOverdue = -1, string cardType = null,int? yearInfo=null,string level=null,string operationType = null, string project = null, string obation=null, string sPeopleType = null, string sPosition = null, int? sources = null)
        {
            // The DataTable's columns are read by name below; row.Field throws ArgumentException
            // for a column the table lacks.
            var dt = dal.GetListBySearch(customerToken, CompanyID, searchText, pageInfo, startData, endDate, isOverdue, cardType, yearInfo, level,operationType,project,obation, sPeopleType, sPosition,sources);
            // This key carries no customer token, so one people dictionary serves every call in
            // the process whatever token it uses.
            string cacheKey = "allPeople";
            // Built on first use from all people and keyed by lower-cased UserName, so lookups
            // ignore case: "AB01" and "ab01" reach the same entry. ToDictionary throws if two
            // people lower-case to the same name.
            var peopleCache = NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key =>
                     TortaVia.NetTrmp.Common.BLL.People.Search()
                 .AsEnumerable().ToDictionary(row => row.Field<string>("UserName").ToLower()));
            // Rows become models one at a time. A row with no matching person yields null and is
            // filtered out before ToList, so the list can be shorter than the table.
            var listInfo = dt.AsEnumerable()
           .Select(row =>
           {
               // The non-nullable reads (Field<int>, Field<Guid>, Field<DateTime>) need a value in
               // every row, while the nullable ones turn DBNull into null.
               var item = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo
               {
                   ID = row.Field<Guid>("ID"),
                   UserName = row.Field<string>("UserName"),
                   RealName = row.Field<string>("RealName"),
                   Sources = row.Field<int>("Sources"),
                   CertificateNo = row.Field<string>("CertificateNo"),
                   CertificeteName = row.Field<string>("CertificeteName"),
                   Authority = row.Field<string>("Authority"),
                   ObtainType = row.Field<string>("ObtainType"),
                   Level = row.Field<string>("Level"),
                   Category = row.Field<int>("Category"),
                   Score = row.Field<double?>("Score"),
                   CertificateID = row.Field<string>("CertificateID"),
                   InitialDate = row.Field<DateTime?>("InitialDate"),
                   DueDate = row.Field<DateTime?>("DueDate"),
                   Remark = row.Field<string>("Remark"),
                   DeleteSign = row.Field<int>("DeleteSign"),
                   Creator = row.Field<string>("Creator"),
                   CreateTime = row.Field<DateTime>("CreateTime"),
                   ImpId = row.Field<Guid?>("ImpId"),
                   ProjectId = row.Field<Guid?>("ProjectId"),
                   YearInfo = row.Field<int?>("YearInfo"),
                   OperationType = row.Field<string>("OperationType"),
                   Project = row.Field<string>("Project"),
                   CreditNature = row.Field<string>("CreditNature"),
                   RequiredAchievements = row.Field<decimal?>("RequiredAchievements"),
                   ExpectedResults = row.Field<decimal?>("ExpectedResults"),
                   HSEAchievements = row.Field<decimal?>("HSEAchievements"),
               };

               // Uses the same lower-casing as the dictionary key. A row whose user is not in the
               // people list is dropped rather than returned with empty person fields.
               if (!peopleCache.TryGetValue(row.Field<string>("UserName").ToLower(), out var PeopleInfo))
               {
                   return null;
               }
               // A non-empty value on the certificate row wins; otherwise the person's own value
               // fills in. An empty string counts as missing, just like null.
               item.WorkType = !string.IsNullOrEmpty(row.Field<string>("WorkType"))
                   ? row.Field<string>("WorkType")
                   : PeopleInfo["WorkType"]?.ToString();
               // The fallback reads the person's PositionLevel column, whose name differs from the
               // row's PositionRank.
               item.PositionRank = !string.IsNullOrEmpty(row.Field<string>("PositionRank")) ? row.Field<string>("PositionRank") : PeopleInfo["PositionLevel"]?.ToString();
               item.Job = !string.IsNullOrEmpty(row.Field<string>("Job")) ? row.Field<string>("Job") : PeopleInfo["Job"]?.ToString();
               // "0" is shown as "无"; any other value, null included, is kept as it is.
               item.ObtainType = item.ObtainType == "0" ? "无" : item.ObtainType;
               // The stored ID card value goes through People.UserInfoDecode only when it is
               // non-empty; otherwise RealIDCard stays null.
               item.RealIDCard = !string.IsNullOrEmpty(PeopleInfo["IDCard"]?.ToString()) ? NetTrmp.Common.BLL.People.UserInfoDecode(PeopleInfo["IDCard"]?.ToString()) : null;
               item.Telephone = !string.IsNullOrEmpty(PeopleInfo["Telephone"]?.ToString()) ? PeopleInfo["Telephone"]?.ToString() : null;
               // Sex falls back to an empty string, whereas Telephone falls back to null.
               item.Sex = !string.IsNullOrEmpty(PeopleInfo["sex"]?.ToString()) ? PeopleInfo["sex"]?.ToString() : "";
               // CompanyID comes from the people record, but CompanyName on the next line comes
               // from the certificate row.
               item.CompanyID = PeopleInfo["Company"]?.ToString();
               item.CompanyName = row.Field<string>("CompanyName");

               // 使用CustomerFormBase基类的方法直接解析
               item.District = item.GetValueByXmlNodeName("District");
               // Convert.ToDecimal turns a null node value into 0 and throws FormatException on
               // text that is not a number.
               item.ResultExamScore = Convert.ToDecimal(item.GetValueByXmlNodeName("ResultExamScore"));

               return item;
           })
           .Where(model => model != null)
           .ToList();
            return listInfo;
        }

        public static bool SaveMulitCertificate(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo> addList)
        {
            // Hands the whole list to the data layer in one call and removes no cached model, even
            // for IDs already cached.
            return dal.SaveMulitCertificate(customerToken,addList);
        }



    }


}
