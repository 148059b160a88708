/*
 * Reads and writes monthly training rows and builds a joined monthly report. Exists, Add, Update,
 * Delete and Search all work through TableAccess chains started by Table(), with GetModelPara
 * supplying the column values for Add and Update. GetMonthlyTrainingData writes its SQL by hand
 * instead. It starts from a fixed select over four tables, appends optional AND filters while
 * collecting their parameters, adds a fixed ordering, and then pages and runs the query.
 * customerToken is handed to every database call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using MonthlyTrainingModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.MonthlyTraining;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
    /// <summary>
    /// 月月练兵主表（表 tdTraMS_MonthlyTraining）
    /// </summary>
    public class MonthlyTraining : IMonthlyTraining
    {
        /// <summary>
        /// A new TableAccess is created on each call, so chains built in different methods never
        /// start from the same instance.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_MonthlyTraining", "MonthlyTrainingId", "DeviceId", "DeviceName", "PrincipalId", "PrincipalName", "Company", "CompanyName", "YearInfo", "MonthInfo", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        /// <summary>
        /// Fourteen parameters, named and ordered like the fourteen columns in Table(). A column
        /// added there needs a matching entry here.
        /// </summary>
        private static SqlParameter[] GetModelPara(MonthlyTrainingModel m) => new[]
        {
            TableAccess.P("MonthlyTrainingId", SqlDbType.UniqueIdentifier, m.MonthlyTrainingId),
            TableAccess.P("DeviceId", SqlDbType.UniqueIdentifier, m.DeviceId),
            TableAccess.P("DeviceName", SqlDbType.NVarChar, m.DeviceName),
            TableAccess.P("PrincipalId", SqlDbType.VarChar, m.PrincipalId),
            TableAccess.P("PrincipalName", SqlDbType.NVarChar, m.PrincipalName),
            TableAccess.P("Company", SqlDbType.VarChar, m.Company),
            TableAccess.P("CompanyName", SqlDbType.NVarChar, m.CompanyName),
            TableAccess.P("YearInfo", SqlDbType.Int, m.YearInfo),
            TableAccess.P("MonthInfo", SqlDbType.Int, m.MonthInfo),
            TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        /// <summary>
        /// Exists and Delete identify a row by the id together with YearInfo and MonthInfo, all
        /// three passed through Where.
        /// </summary>
        private static TableAccess Key(Guid id, int? YearInfo, int? MonthInfo) => Table().Where("MonthlyTrainingId", id, SqlDbType.UniqueIdentifier).Where("YearInfo", YearInfo, SqlDbType.Int).Where("MonthInfo", MonthInfo, SqlDbType.Int);

        public bool Exists(string customerToken, Guid MonthlyTrainingId, int? YearInfo, int? MonthInfo) => Key(MonthlyTrainingId, YearInfo, MonthInfo).Any(customerToken);
        public bool Add(string customerToken, MonthlyTrainingModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, MonthlyTrainingModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delete uses the same three-part key as Exists, so the two agree on which row is meant.
        /// </summary>
        public bool Delete(string customerToken, Guid MonthlyTrainingId, int? YearInfo, int? MonthInfo) => Key(MonthlyTrainingId, YearInfo, MonthInfo).SoftDeleteWhere(customerToken);

        public List<T> Search<T>(string customerToken, Guid? MonthlyTrainingId, Guid? DeviceId, string DeviceName, string PrincipalId, string PrincipalName, string Company, string CompanyName, int? YearInfo, int? MonthInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : MonthlyTrainingModel, new()
        {
            // Ids, years, months, times and DelSign go through Where, while the free-text fields
            // go through Like.
            var data = Table().Where("MonthlyTrainingId", MonthlyTrainingId, SqlDbType.UniqueIdentifier).Where("DeviceId", DeviceId, SqlDbType.UniqueIdentifier).Like("DeviceName", DeviceName)
                .Like("PrincipalId", PrincipalId).Like("PrincipalName", PrincipalName).Like("Company", Company).Like("CompanyName", CompanyName).Where("YearInfo", YearInfo, SqlDbType.Int)
                .Where("MonthInfo", MonthInfo, SqlDbType.Int).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson)
                .Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return MonthlyTrainingModel.DataTableToList<T>(data);
        }

        /// <summary>
        /// 每个月月练兵一行，带申请（TrainingDetails）、实施（TrainingImplementation）、评价（TrainingEvaluation）的状态与内容。
        /// searchText 模糊匹配装置、负责人、练兵内容；年月区间按 年*100+月 比较；companyIds 为逗号分隔的申报单位；deviceIds 为空或 Guid.Empty 时不按装置筛选。
        /// </summary>
        public DataTable GetMonthlyTrainingData(string customerToken, string searchText, int? beginTimeYear, int? beginTimeMonth, int? endTimeYear, int? endTimeMonth, string companyIds, Guid? deviceIds, PageInfo pageInfo)
        {
            // Left joins keep a monthly row even when it has no detail, implementation or
            // evaluation row. Each join only picks up related rows with DelSign=0. A monthly row
            // with two such detail rows appears twice.
            var sql = new StringBuilder(@"select d.TrainingId, m.MonthlyTrainingId, d.AuditState as applicationStatus, i.ImplementationId, i.AuditState as implementationStatus,
 e.EvaluationId, e.AuditState as evaluationStatus, m.YearInfo, m.MonthInfo, d.TrainingCompany, d.TrainingCompanyName, m.DeviceId, m.DeviceName,
 d.TrainingContent, d.DevelopmentForm, d.OnSiteTracking, d.ParticipantsNum as planNum, i.ParticipantsNum as actualNum, m.PrincipalId, m.PrincipalName,
 m.Company, m.CompanyName, m.AddTime, i.ImplementationEvaluation, e.Score, e.AddPoints, e.AddPointsReasons, e.Deduction, e.DeductionReasons, i.BeginTime as trainImpDate
 from [tdTraMS_MonthlyTraining] m
 left join [tdTraMS_TrainingDetails] d on d.MonthlyTrainingId=m.MonthlyTrainingId and d.DelSign=0
 left join [tdTraMS_TrainingImplementation] i on i.MonthlyTrainingId=m.MonthlyTrainingId and i.DelSign=0
 left join [tdTraMS_TrainingEvaluation] e on e.MonthlyTrainingId=m.MonthlyTrainingId and e.DelSign=0
 where m.DelSign=0 ");
            var paras = new List<SqlParameter>();
            if (!string.IsNullOrEmpty(searchText))
            {
                sql.Append(" and (m.DeviceName like @Search or m.PrincipalName like @Search or d.TrainingContent like @Search) ");
                // One parameter is shared by three columns, and the text is wrapped in %, so
                // "pump" becomes "%pump%". Whitespace-only text still adds the filter.
                paras.Add(TableAccess.P("Search", SqlDbType.NVarChar, "%" + searchText + "%"));
            }
            if (beginTimeYear != null)
            {
                sql.Append(" and m.YearInfo*100+m.MonthInfo >= @Begin ");
                // Year and month fold into one number, year*100+month. A missing begin month
                // defaults to 1, so a year given alone covers the whole year. A month without its
                // year is ignored.
                paras.Add(TableAccess.P("Begin", SqlDbType.Int, beginTimeYear.Value * 100 + (beginTimeMonth ?? 1)));
            }
            if (endTimeYear != null)
            {
                sql.Append(" and m.YearInfo*100+m.MonthInfo <= @End ");
                // A missing end month defaults to 12, so the whole end year is included.
                paras.Add(TableAccess.P("End", SqlDbType.Int, endTimeYear.Value * 100 + (endTimeMonth ?? 12)));
            }
            if (!string.IsNullOrEmpty(companyIds))
            {
                // "A, B" splits into "A" and " B". Each entry is trimmed and gets its own numbered
                // parameter, giving "in (@Company0,@Company1)".
                var ids = companyIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                sql.Append(" and m.Company in (" + string.Join(",", ids.Select((c, n) => "@Company" + n)) + ") ");
                paras.AddRange(ids.Select((c, n) => TableAccess.P("Company" + n, SqlDbType.VarChar, c.Trim())));
            }
            // Guid.Empty is treated like null, so neither one filters by device.
            if (deviceIds != null && deviceIds != Guid.Empty)
            {
                sql.Append(" and m.DeviceId=@DeviceId ");
                paras.Add(TableAccess.P("DeviceId", SqlDbType.UniqueIdentifier, deviceIds.Value));
            }
            // Newest year and month come first. The ordering is appended before the SQL is handed
            // to DoPageInfo.
            sql.Append(" order by m.YearInfo desc, m.MonthInfo desc");
            var helper = DBConnection.GetSqlHelper(customerToken);
            var p = paras.ToArray();
            // The same array p is passed to DoPageInfo and to ExecuteDataTable. Any parameter
            // names paging adds must not collide with Search, Begin, End, CompanyN or DeviceId.
            return helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, sql, p, pageInfo), p, CommandType.Text);
        }
    }
}
