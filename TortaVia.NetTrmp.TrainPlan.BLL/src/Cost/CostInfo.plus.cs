/*
 * Handles cost records and builds cost reports from them. Static methods pass create, read,
 * update, delete and search calls to a data-access object that a factory builds once. Single
 * records are kept in the in-process cache under "CostInfoModel-" plus the ID. The report methods
 * take the tables from GetTeacherCostTable, GetFinalCost, GetOutCostTable, GetFeeApplication and
 * GetOutConvertTable, plus file evaluations, and turn each row into a QueryInfo item that carries
 * one kind of fee. GetCostInfo filters those items by company, user type and declarer, can log
 * collection records, and sums them per person, while GetCostData returns them one per row without
 * filtering. The two instance methods serve the audit flow: one reads the record through the
 * cache, the other publishes it when an audit completes.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using TortaVia.Cache;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.Evaluation.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate;
namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    using FileEvaluate = TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate;
	/// <summary>
	/// 费用信息类型信息
	/// </summary>
	public class CostInfo : IAuditable
    {
        /// <summary>
        /// The factory creates this once for the type, and every method here that reaches the
        /// database shares it.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.Cost.ICostInfo dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.Cost.ICostInfo>();

        public static bool Exists(string customerToken, Guid ID)
        {
            return dal.Exists(customerToken, ID);
        }

        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo model)
        {
            return dal.Add(customerToken, model);
        }

        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo model)
        {
            bool result = dal.Update(customerToken, model);
            // The cached copy is dropped after the write whatever the write returned, so the next
            // GetModelByCache reloads from the data layer instead of serving the old model.
            NetTrmpEnvironment.InProcessCache.Remove("CostInfoModel-" + model.ID.ToString());
            return result;
        }

        public static bool Delete(string customerToken, Guid ID)
        {
            bool result = dal.Delete(customerToken, ID);
            // Deleting also evicts the cache entry, so GetModelByCache and GetAuditModel stop
            // serving the cached copy of the removed record.
            NetTrmpEnvironment.InProcessCache.Remove("CostInfoModel-" + ID.ToString());
            return result;
        }

        /// <summary>
        /// Runs Search with only the ID set and returns the first match, or null when nothing
        /// matches. No other filter, such as DelSign, is passed.
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo GetModel(string customerToken,Guid ID)
        {
            var res = Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo>(customerToken,ID: ID);
            if (res.Length > 0)
            {
                return res[0];
            }
            return null;
        }


        public static TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo GetModelByCache(string customerToken,Guid ID)
        {
            // This key must match the one built in Update and Delete, or their evictions miss and
            // stale models are served.
            var key = "CostInfoModel-" + ID.ToString();
            var obj = NetTrmpEnvironment.InProcessCache.Get(key) as TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo;
            if (obj == null)
            {
                obj = GetModel(customerToken,ID);
                // A null lookup is not cached, so a record added later is found on the next call.
                // A found model stays cached until Update or Delete removes it for that ID.
                if (obj != null) NetTrmpEnvironment.InProcessCache.Insert(key, obj);
            }
            return obj;
        }

        /// <summary>
        /// Every filter is optional, and each IsSearch flag travels beside its value. All arguments
        /// reach the data layer by position, so a new parameter must go into the call in the same
        /// slot as in the data layer's signature. T must have a parameterless constructor so the
        /// data layer can fill a derived model type.
        /// </summary>
        public static T[] Search<T>(
		    string customerToken,
		    Guid? ID = null,
            string ProjType = null,
            string Company = null,
            string CompanyName = null,
            DateTime? RegistTime = null,

			bool IsSearchCost = false,
            decimal? Cost = null,

    		bool IsSearchPeopleType = false,
            string PeopleType = null,

			bool IsSearchApplyUsername = false,
            string ApplyUsername = null,

    		bool IsSearchApplyName = false,
            string ApplyName = null,

			bool IsSearchContent = false,
            string Content = null,

    		bool IsSearchAuditState = false,
            int? AuditState = null,

            string Creator = null,
            DateTime? AddTime = null,

			bool IsSearchUpdateTime = false,
            DateTime? UpdateTime = null,

    		bool IsSearchUpdatePerson = false,
            string UpdatePerson = null,

            int? DelSign = null,
            Guid? ViewFormId = null,

            Guid? EditFormId = null,

			bool IsSearchExtendData = false,
            string ExtendData = null,
            int? Year =null,
            string ProjName=null,
            string ReceivePeople=null,
		    PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo, new()
        {
            return dal.Search<T>(customerToken, ID, ProjType, Company, CompanyName, RegistTime, IsSearchCost, Cost, IsSearchPeopleType, PeopleType, IsSearchApplyUsername, ApplyUsername, IsSearchApplyName, ApplyName, IsSearchContent, Content, IsSearchAuditState, AuditState, Creator, AddTime, IsSearchUpdateTime, UpdateTime, IsSearchUpdatePerson, UpdatePerson, DelSign, ViewFormId, EditFormId, IsSearchExtendData, ExtendData, Year, ProjName, ReceivePeople, pageInfo);
        }

        /// <summary>
        /// Turns the teacher cost table into one TeachModel per row. The row's Cost is multiplied
        /// by CountClassHour, and the teacher's company is resolved so that GetCostInfo can filter
        /// by company.
        /// </summary>
        public static List<TeachModel> GetTeacherCostTable(string customerToken, string trainType, string userName = null, int? recordState = -1, DateTime? beginTrainingTime = null, DateTime? endTrainingTime = null)
        {
            var tabletea = dal.GetTeacherCostTable(customerToken, trainType, userName, recordState, beginTrainingTime, endTrainingTime);
            // The column reads are typed: a null in Cost, TeacherType, BeginTime, EndTime or
            // TrainCourseId throws, while a null CountClassHour becomes 0 and gives a zero cost.
            var infos = tabletea.AsEnumerable().Select(m => new { TrainingProgramName = m.Field<string>("TrainingProgramName"), Cost = m.Field<decimal>("Cost"), CountClassHour = m.Field<decimal?>("CountClassHour").GetValueOrDefault(), TeacherId = m.Field<string>("TeacherId"), TeacherName = m.Field<string>("TeacherName"), TeacherType = m.Field<int>("TeacherType"), BeginTime = m.Field<DateTime>("BeginTime"), EndTime = m.Field<DateTime>("EndTime"), ID = m.Field<Guid>("TrainCourseId"), RecordId = m.Field<Guid?>("RecordId"), Creator = m.Field<string>("Creator") }).ToList();
            List<TeachModel> all = new List<TeachModel>();
            foreach (var x in infos)
            {
                TeachModel tm = new TeachModel();
                // Rounding uses the default midpoint-to-even rule: 200.50 × 3.5 = 701.75 stays as
                // it is, and 100.125 × 1 becomes 100.12.
                tm.Cost = Math.Round(x.Cost * x.CountClassHour, 2);
                tm.CountClassHour = x.CountClassHour;
                tm.TeacherId = x.TeacherId;
                tm.TeacherName = x.TeacherName;
                tm.BeginTime = x.BeginTime;
                tm.EndTime = x.EndTime;
                // An internal teacher (type 0) takes its person's company, or "0" when the person
                // is not found. Any other type is looked up as an external teacher, and TeacherId
                // must then parse as a Guid or the constructor throws. An external teacher that is
                // not found leaves CompayId null, which matches no company in GetCostInfo.
                tm.CompayId = x.TeacherType == (int)Model.Enums.TrainTeacherType.公司内教师 ? TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(tm.TeacherId)?.Company ?? "0" : TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Extemal.GetModelByCache(customerToken, new Guid(tm.TeacherId))?.TeCompayId;
                tm.TeacherType = x.TeacherType;
                tm.TrainingProgramName = x.TrainingProgramName;
                tm.ID = x.ID;
                tm.RecordId = x.RecordId;
                tm.Creator= x.Creator;
                all.Add(tm);
            }
            return all;
        }
        /// <summary>
        /// Returns the data layer's table unchanged. The report methods read its PayeeId, Creator,
        /// ImpCost, TrainingCostId and RecordId columns, and GetCostData also reads
        /// TrainingProgramName.
        /// </summary>
        public static DataTable GetFinalCost(string customerToken, string trainType, DateTime? beginTime, DateTime? endTime, string userName = null, int? recordState = -1)
        {
            return dal.GetFinalCost(customerToken, trainType, beginTime, endTime, userName, recordState);
        }
        /// <summary>
        /// The report methods split these rows into the OutTrainingFee, OutTrafficFee and
        /// OutAccommodationFee columns by their TypeName.
        /// </summary>
        public static DataTable GetOutCostTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName = null, int? recordState = -1)
        {
            return dal.GetOutCostTable(customerToken, beginTime, endTime, userName, recordState); ;
        }
        /// <summary>
        /// Passes straight to the data layer with the same filters as GetOutCostTable.
        /// </summary>
        public static DataTable GetOutCostInfoTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName = null, int? recordState = -1)
        {
            return dal.GetOutCostInfoTable(customerToken, beginTime, endTime, userName, recordState); ;
        }
        /// <summary>
        /// Each conversion row carries an Evaluation grade, which the report methods turn into a
        /// fixed OutEvaluate amount.
        /// </summary>
        public static DataTable GetOutConvertTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName = null, int? recordState = -1)
        {
            return dal.GetOutConvertTable(customerToken, beginTime, endTime, userName, recordState);
        }
        /// <summary>
        /// The report methods split fee application rows into four fee columns by their ProjType.
        /// </summary>
        public static DataTable GetFeeApplication(string customerToken, DateTime? beginTime, DateTime? endTime, string userName = null, int? recordState = -1)
        {
            return dal.GetFeeApplication(customerToken, beginTime, endTime, userName, recordState);
        }

        /// <summary>
        /// Builds one QueryInfo per source row for the people of one company, then filters and
        /// groups the items. A company matches when its ID equals companyId or starts with
        /// companyId and a colon: with companyId "12", both "12" and "12:5" match but "123" does
        /// not. Each item fills one fee column and, when it has a RecordId, copies that fee into
        /// ConfirmCost, so confirmed amounts are summed apart from the total. Here recordState
        /// filters only the file fees; the other inputs are used as they were fetched.
        /// </summary>
        public static List<TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo> GetCostInfo(string customerToken, List<TeachModel> teaches, DataTable outCost, DataTable feeApplication, DataTable convert,
            List<FileEvaluate> listFile, string companyId, string userTypeNum, string trainType, DataTable finalCost, int? recordState, string exportType, string userName, string declarer,bool isConfirm)
        {
            List<TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo> all = new List<TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo>();

            var finalCostRows = finalCost.AsEnumerable().ToList();

            foreach (var v in finalCostRows)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                // The row's person is its PayeeId, or its Creator when PayeeId is null or empty. A
                // row is skipped when that person is not found or belongs to another company.
                var x = v.Field<string>("PayeeId");
                if(string.IsNullOrEmpty(x))
                    x = v.Field<string>("Creator");

                var xmodel = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(x);
                if(xmodel == null)
                    continue;

                if (!(xmodel.Company.StartsWith($"{companyId}:") || xmodel.Company == companyId)) continue;
                
                data.ID = v.Field<Guid>("TrainingCostId");
                data.Name = xmodel?.Name;
                data.UserName = xmodel.Username;
                data.NameType = xmodel?.WorkType;
                data.ImpCost = v.Field<decimal?>("ImpCost").GetValueOrDefault() ;
                data.Creator = v.Field<string>("Creator");
                // The creator can differ from the payee, so the creator's name is looked up
                // separately; the declarer filter further down uses it.
                data.CreatorName = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(v.Field<string>("Creator"))?.Name;
                data.RecordId = v.Field<Guid?>("RecordId");
                if (data.RecordId != null)
                {
                    data.ConfirmCost = data.ImpCost;
                }
                all.Add(data);
            }
            // External teachers that GetTeacherCostTable could not resolve carry a null CompayId
            // and are dropped here. The null check keeps StartsWith from being called on them.
            teaches = teaches.Where(a => (a.CompayId != null && a.CompayId.StartsWith($"{companyId}:")) || a.CompayId == companyId).ToList();
            foreach (var x in teaches)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                // External teachers get a marked name and use that name as UserName, because their
                // TeacherId is parsed as a Guid. Grouping later merges items on (Name, UserName),
                // so external teachers with the same name end up in one result.
                data.Name = x.TeacherType==(int)Model.Enums.TrainTeacherType.公司内教师? x.TeacherName:$"{x.TeacherName}[外聘教师]";
                data.UserName = x.TeacherType == (int)Model.Enums.TrainTeacherType.公司内教师 ? x.TeacherId : x.TeacherName;
                data.RecordId = x.RecordId;
                data.TeachingFee = x.Cost;
                data.ID = x.ID;
                if (x.TeacherType == (int)Model.Enums.TrainTeacherType.公司内教师)
                {
                    // Only internal teachers get a NameType. Any userTypeNum other than "所有"
                    // therefore removes external teachers.
                    data.NameType = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(x.TeacherId)?.WorkType;
                }
                data.Creator = x.Creator;
                data.CreatorName = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(x.Creator)?.Name;
                if (data.RecordId != null)
                {
                    data.ConfirmCost = data.TeachingFee;
                }
                all.Add(data);
            }
            // Out-cost rows are filtered on their CompanyId column, not on the person's company as
            // the final-cost rows are.
            var outCostRows = outCost.AsEnumerable().Where(a => a.Field<string>("CompanyId").StartsWith($"{companyId}:") || a.Field<string>("CompanyId") == companyId);
            foreach (var x in outCostRows)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                var model = TortaVia.NetTrmp.Common.BLL.People.GetModel(x.Field<string>("Username"));
                data.ID = x.Field<Guid>("TrainOutEmpInfoId");
                data.Name = model?.Name;
                data.NameType = model?.WorkType;
                data.UserName = x.Field<string>("Username");
                data.RecordId = x.Field<Guid?>("RecordId");

                // TypeName chooses the column: "培训费" and "交通费" each have their own, and every
                // other value, null included, counts as OutAccommodationFee.
                if (x.Field<string>("TypeName") == "培训费")
                {
                    data.OutTrainingFee += x.Field<decimal>("cost");
                }
                else if (x.Field<string>("TypeName") == "交通费")
                {
                    data.OutTrafficFee += x.Field<decimal>("cost");
                }
                else
                {
                    data.OutAccommodationFee += x.Field<decimal>("cost");
                }

                if (data.RecordId != null)
                {
                    // ConfirmCost takes the row's cost whichever of the three columns received it.
                    data.ConfirmCost = x.Field<decimal>("cost");
                }
                all.Add(data);
            }
            // Fee application rows are filtered on their own Company column.
            var feeApplicationRows = feeApplication.AsEnumerable().Where(a => a.Field<string>("Company").StartsWith($"{companyId}:") || a.Field<string>("Company") == companyId);

            foreach (var x in feeApplicationRows)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                var model = TortaVia.NetTrmp.Common.BLL.People.GetModel(x.Field<string>("Username"));
                data.ID = x.Field<Guid>("Id");
                data.Name = model?.Name;
                data.NameType = model?.WorkType;
                data.UserName = x.Field<string>("Username");
                data.RecordId = x.Field<Guid?>("RecordId");
                // Only the four ProjType values shown add a fee. A row with any other ProjType is
                // still added, with all fee columns at zero.
                if (x.Field<string>("ProjType") == "考务费")
                {
                    data.ExamFee += x.Field<decimal>("Cost");
                }
                else if (x.Field<string>("ProjType") == "师带徒")
                {
                    data.TeachersDisciples += x.Field<decimal>("Cost");
                }
                else if (x.Field<string>("ProjType") == "耗材配置")
                {
                    data.MaterialScienceFee += x.Field<decimal>("Cost");
                }
                else if (x.Field<string>("ProjType") == "业务竞赛")
                {
                    data.Contest += x.Field<decimal>("Cost");
                }
                if (data.RecordId != null)
                {
                    data.ConfirmCost = x.Field<decimal>("Cost");
                }
                all.Add(data);
            }
            var convertRows = convert.AsEnumerable().Where(a => a.Field<string>("CompanyId").StartsWith($"{companyId}:") || a.Field<string>("CompanyId") == companyId);
            foreach (var x in convertRows)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                var model = TortaVia.NetTrmp.Common.BLL.People.GetModel(x.Field<string>("Username"));
                data.ID = x.Field<Guid>("ConversionId");
                data.Name = model?.Name;
                data.NameType = model?.WorkType;
                data.UserName = x.Field<string>("Username");
                data.RecordId = x.Field<Guid?>("RecordId");
                // The grade sets a fixed amount: 1 gives 150, 2 gives 100, 3 gives 50, and any
                // other grade gives 0 while the item is still kept.
                switch (x.Field<int>("Evaluation"))
                {
                    case 1:
                        data.OutEvaluate += 150;
                        break;
                    case 2:
                        data.OutEvaluate += 100;
                        break;
                    case 3:
                        data.OutEvaluate += 50;
                        break;
                }
                if (data.RecordId != null)
                {
                    data.ConfirmCost = data.OutEvaluate;
                }
                all.Add(data);
            }
            foreach (FileEvaluate f in listFile)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                // File evaluations have no company column, so the company is read from the payee's
                // person record.
                var payeeCompanyId = TortaVia.NetTrmp.Common.BLL.People.GetModel(f.Payee).Company;
                if (payeeCompanyId.StartsWith($"{companyId}:") || payeeCompanyId == companyId)
                {
                    var model = TortaVia.NetTrmp.Common.BLL.People.GetModel(f.Payee);
                    data.Name = model?.Name;
                    data.NameType = model?.WorkType;
                    data.UserName = f.Payee;
                    // A file fee is confirmed when a live collection record holds the file's Id
                    // as its PayeeId. This is one database lookup per file.
                    data.RecordId = CollectionRecord.Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord>(customerToken, PayeeId: f.Id, DeleteSign: 0).FirstOrDefault()?.Id;
                    data.FileFee += f.Cost;
                    data.ID = f.Id;
                    if (data.RecordId != null)
                    {
                        data.ConfirmCost = f.Cost;
                    }

                    // recordState 0 keeps only unconfirmed file fees, 1 only confirmed ones, and any
                    // other value keeps all, as the data layer does for the other sources.
                    if (recordState == 0 && data.RecordId == null)
                    {
                        all.Add(data);
                    }
                    else if (recordState == 1 && data.RecordId != null)
                    {
                        all.Add(data);
                    }
                    else if (recordState != 0 && recordState != 1) {
                        all.Add(data);
                    }
                }
            }
            // NameType is compared exactly. "所有" skips the filter, and items with no NameType
            // never match any other value.
            if (userTypeNum != "所有")
            {
                all = all.Where(a => a.NameType == userTypeNum).ToList();
            }

            // For this export type, each remaining item whose ID does not yet appear as a PayeeId
            // among the fetched collection records gets a new record, with the current time and
            // userName as its creator. Nothing is written unless isConfirm is true, and the
            // returned sums do not reflect records written here.
            if (exportType == "exportUserInfoStatistics")
            {
                var listCollectionRecord = new List<TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord>();
                // Fetched once before the loop, so each item is checked in memory instead of with
                // a query per item.
                var recordRows = CollectionRecord.Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord>(customerToken, null, null, null, 0);
                foreach (var x in all)
                {
                    var addCollectionRecord = new TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord();
                    addCollectionRecord.Id = Guid.NewGuid();
                    addCollectionRecord.PayeeId = x.ID;
                    addCollectionRecord.CreateTime = DateTime.Now;
                    addCollectionRecord.DeleteSign = 0;
                    addCollectionRecord.Creator = userName;
                    if (recordRows.Where(a => a.PayeeId == x.ID).Count() > 0) continue;

                    listCollectionRecord.Add(addCollectionRecord);
                }
                if(isConfirm)
                    CollectionRecord.ImportMuliDataTran(customerToken, listCollectionRecord);
            }
            // The declarer filter runs after record logging, so items logged on export may still
            // be dropped from the returned list. Items without a creator never match.
            if (!string.IsNullOrEmpty(declarer))
            {
                // Contains is ordinal and case-sensitive: declarer "ab" keeps a creator "xabc" but
                // not "XABC".
                all = all.Where(a => (a.CreatorName != null && a.CreatorName.Contains(declarer)) || (a.Creator != null && a.Creator.Contains(declarer))).ToList();
            }
            // Groups items by display name and user name and sums each fee column. TotalCost is
            // the sum of all eleven fee sums, and ConfirmCost is summed on its own. For example, a
            // confirmed teaching fee of 300 and an unconfirmed file fee of 50 for one person give
            // TotalCost 350 and ConfirmCost 300. ID, NameType, RecordId and Creator are not
            // carried into the result.
            var result = all.GroupBy(a => new
            {
                Name = a.Name,
                UserName = a.UserName
            }).Select(a =>
            {
                var data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo
                {
                    UserName = a.Key.UserName,
                    Name = a.Key.Name,
                    ImpCost = a.Sum(c => c.ImpCost),
                    TeachingFee = a.Sum(c => c.TeachingFee),
                    OutTrainingFee = a.Sum(c => c.OutTrainingFee),
                    OutTrafficFee = a.Sum(c => c.OutTrafficFee),
                    OutAccommodationFee = a.Sum(c => c.OutAccommodationFee),
                    OutEvaluate = a.Sum(c => c.OutEvaluate),
                    FileFee = a.Sum(c => c.FileFee),
                    ExamFee = a.Sum(c => c.ExamFee),
                    MaterialScienceFee = a.Sum(c => c.MaterialScienceFee),
                    Contest = a.Sum(c => c.Contest),
                    TeachersDisciples = a.Sum(c => c.TeachersDisciples),
                    TotalCost = a.Sum(c => c.TeachersDisciples) + a.Sum(c => c.Contest) + a.Sum(c => c.MaterialScienceFee) + a.Sum(c => c.ExamFee) + a.Sum(c => c.FileFee) + a.Sum(c => c.OutEvaluate) + a.Sum(c => c.OutAccommodationFee) + a.Sum(c => c.OutTrafficFee) + a.Sum(c => c.OutTrainingFee) + a.Sum(c => c.TeachingFee) + a.Sum(c => c.ImpCost),
                    ConfirmCost = a.Sum(c => c.ConfirmCost)
                };
                return data;
            }).ToList();
            return result;
        }
        /// <summary>
        /// Returns the same kinds of items as GetCostInfo, one per source row in source order, with
        /// no company, record-state, user-type or declarer filter and no grouping. Every item also
        /// carries a program name, and ConfirmCost is left unset. Display names come from a
        /// different place for each source: the person record, the teacher row, the RealName
        /// column, or GetPeopleNames.
        /// </summary>
        public static List<TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo> GetCostData(string customerToken, List<TeachModel> teaches, DataTable outCost, DataTable feeApplication, DataTable convert,
            List<FileEvaluate> listFile,DataTable finalCost)
        {
            List<TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo> all = new List<TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo>();
            foreach(var m in finalCost.AsEnumerable()) {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
				// Uses the same payee rule as GetCostInfo. Only this source drops rows whose
				// person is not found; the other loops keep their rows with whatever the name
				// lookup returns.
				var x = m.Field<string>("PayeeId");
                if(string.IsNullOrEmpty(x))
                    x = m.Field<string>("Creator");
				
				var xmodel = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(x);
				if(xmodel == null) continue;
				
                data.Name = xmodel.Name;
                data.UserName = xmodel.Username;
                data.ImpCost =m.Field<decimal?>("ImpCost").GetValueOrDefault();
				data.TrainingProgramName = m.Field<string>("TrainingProgramName");
				data.ID = m.Field<Guid>("TrainingCostId");
				data.Creator = m.Field<string>("Creator");
				data.CreatorName = TortaVia.NetTrmp.Common.BLL.People.GetModel(m.Field<string>("Creator"))?.Name;
				data.RecordId = m.Field<Guid?>("RecordId");
                all.Add(data);
            }

            foreach (var x in teaches)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                data.Name = x.TeacherType==(int)Model.Enums.TrainTeacherType.公司内教师? x.TeacherName:$"{x.TeacherName}[外聘教师]";
                data.UserName = x.TeacherType == (int)Model.Enums.TrainTeacherType.公司内教师 ? x.TeacherId : x.TeacherName;
                data.ID = x.ID;
                data.TeachingFee = x.Cost;
                if (x.TeacherType == (int)Model.Enums.TrainTeacherType.公司内教师)
                {
                    // NameType is set only for internal teachers; no other source in this method
                    // fills it.
                    data.NameType = TortaVia.NetTrmp.Common.BLL.People.GetModel(x.TeacherId)?.WorkType;
                }
                data.TrainingProgramName = x.TrainingProgramName;

                data.RecordId = x.RecordId;
				data.Creator = x.Creator;
				data.CreatorName = TortaVia.NetTrmp.Common.BLL.People.GetModel(x.Creator)?.Name;
                all.Add(data);
            }
            foreach (var x in outCost.AsEnumerable())
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                var model = TortaVia.NetTrmp.Common.BLL.People.GetModel(x.Field<string>("Username"));
                data.Name = model?.Name;
                data.UserName = x.Field<string>("Username");
                data.ID = x.Field<Guid>("TrainOutEmpInfoId");

                data.TrainingProgramName = x.Field<string>("ProjName");
                // TypeName is split as in GetCostInfo, with any other value counted as
                // accommodation.
                if (x.Field<string>("TypeName") == "培训费")
                {
                    data.OutTrainingFee += x.Field<decimal>("cost");
                }
                else if (x.Field<string>("TypeName") == "交通费")
                {
                    data.OutTrafficFee += x.Field<decimal>("cost");
                }
                else
                {
                    data.OutAccommodationFee += x.Field<decimal>("cost");
                }
                data.RecordId = x.Field<Guid?>("RecordId");
                all.Add(data);
            }
            foreach (var x in feeApplication.AsEnumerable())
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                // The display name comes straight from the RealName column, with no person lookup.
                data.Name = x.Field<string>("RealName");
                data.UserName = x.Field<string>("Username");
                data.TrainingProgramName = x.Field<string>("ProjName");
                data.ID = x.Field<Guid>("Id");
                if (x.Field<string>("ProjType") == "考务费")
                {
                    data.ExamFee += x.Field<decimal>("Cost");
                }
                else if (x.Field<string>("ProjType") == "师带徒")
                {
                    data.TeachersDisciples += x.Field<decimal>("Cost");
                }
                else if (x.Field<string>("ProjType") == "耗材配置")
                {
                    data.MaterialScienceFee += x.Field<decimal>("Cost");
                }
                else if (x.Field<string>("ProjType") == "业务竞赛")
                {
                    data.Contest += x.Field<decimal>("Cost");
                }
                data.RecordId = x.Field<Guid?>("RecordId");
                all.Add(data);
            }
            foreach (var x in convert.AsEnumerable())
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                data.Name = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNames(x.Field<string>("Username"));
                data.UserName = x.Field<string>("Username");
                data.TrainingProgramName = x.Field<string>("ProjName");
                data.ID = x.Field<Guid>("ConversionId");
                // Here grades 1 and 8 both give 150, whereas GetCostInfo gives 0 for grade 8.
                // Grade 2 gives 100, grade 3 gives 50 and any other grade gives 0.
                switch (x.Field<int>("Evaluation"))
                {
                    case 1:
                    case 8:
                        data.OutEvaluate += 150;
                        break;
                    case 2:
                        data.OutEvaluate += 100;
                        break;
                    case 3:
                        data.OutEvaluate += 50;
                        break;
                }
                data.RecordId = x.Field<Guid?>("RecordId");
                all.Add(data);
            }

            foreach (FileEvaluate x in listFile)
            {
                TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo data = new TortaVia.NetTrmp.TrainPlan.Model.Cost.QueryInfo();
                data.FileFee += x.Cost;
                data.Name = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNames(x.Payee);
                data.UserName = x.Payee;
                data.TrainingProgramName = x.Name;
                data.ID = x.Id;
                // RecordId is set to the found record's PayeeId, which is the file's Id, so it is
                // non-null exactly when a live collection record exists for that file.
                data.RecordId = CollectionRecord.Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord>(customerToken, PayeeId: x.Id, DeleteSign: 0).FirstOrDefault()?.PayeeId;
                all.Add(data);
            }

            return all;
        }
        
        /// <summary>
        /// Resolves the customer token from the project's company, reloads the record without the
        /// cache so the current AuditState is published, and sends the record to a topic exchange
        /// under the record's message type.
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id,string projCompany)
        {
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            var model = GetModel(customerToken,proj_id);
            var s = TortaVia.NetTrmp.TrainPlan.BLL.Requirement.RequireSkillLevel.Search<TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSkillLevel>(customerToken, model.ID).FirstOrDefault();

            var publisher = TortaVia.NetTrmp.NetTrmpEnvironment.MessageQueue.CreatPublisher<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo>(new TortaVia.MessageQueue.PublishSetting<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo>()
            {
                ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                MessageTypeId = TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo.MessageTypeId
            });
            // The routing key is the record ID, a dot, and AuditState cast to StepResult. The enum
            // part formats as the member name, or as the bare number when no member has that
            // value, so topic subscribers can bind to one record or to one result across all
            // records.
            string routingKey = string.Format("{0}.{1}", model.ID, (TortaVia.NetTrmp.Audit.Model.Constants.StepResult)model.AuditState.Value);
            publisher.MessagePublish(model, routingKey);
        }

        public TortaVia.NetTrmp.Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string projCompany)
        {
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // Reads through the cache, so it sees changes made through Update or Delete here.
            // Changes made by other means are not seen until the cache entry is removed.
            return GetModelByCache(customerToken,proj_id);
        }
    }
}
