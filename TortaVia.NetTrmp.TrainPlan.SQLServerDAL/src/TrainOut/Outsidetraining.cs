/*
 * Keeps outside-training records in tdTraMS_Outsidetraining, each tied to a tdTraMS_TrainOut row
 * by TrainOutId. Add, Update, Delete and Search go through a TableAccess built from an inline
 * column list. GetOutsidetraining joins in the TrainOut project name, company and dates, with
 * optional date and DelSign filters and paging. Unlike the implementation classes, deletion goes
 * through TableAccess.SoftDelete, and no insert SQL is exposed to other classes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using OutsidetrainingModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.Outsidetraining;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    /// <summary>
    /// 外送培训（表 tdTraMS_Outsidetraining）
    /// </summary>
    public class Outsidetraining : IOutsidetraining
    {
        /// <summary>
        /// Parameter names in GetModelPara must match these column names.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_Outsidetraining", "ID", "OtherCost", "TrainDays", "TrainHours", "ApplyType", "ActualCost", "TotalCost", "DelSign", "ApplyId", "AddTime", "UpdateTime", "TrainOutId");

        /// <summary>
        /// Private here, since no other class reuses these parameters for batch inserts.
        /// </summary>
        private static SqlParameter[] GetModelPara(OutsidetrainingModel m) => new[]
        {
            TableAccess.P("ID", SqlDbType.UniqueIdentifier, m.ID),
            TableAccess.P("OtherCost", SqlDbType.Decimal, m.OtherCost),
            TableAccess.P("TrainDays", SqlDbType.Int, m.TrainDays),
            TableAccess.P("TrainHours", SqlDbType.Decimal, m.TrainHours),
            TableAccess.P("ApplyType", SqlDbType.NVarChar, m.ApplyType),
            TableAccess.P("ActualCost", SqlDbType.Decimal, m.ActualCost),
            TableAccess.P("TotalCost", SqlDbType.Int, m.TotalCost),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            TableAccess.P("ApplyId", SqlDbType.VarChar, m.ApplyId),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("TrainOutId", SqlDbType.UniqueIdentifier, m.TrainOutId),
        };

        public bool Add(string customerToken, OutsidetrainingModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, OutsidetrainingModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delegates to TableAccess.SoftDelete by ID instead of issuing a DELETE statement.
        /// </summary>
        public bool Delete(string customerToken, Guid ID) => Table().SoftDelete(customerToken, ID);

        public List<T> Search<T>(string customerToken, Guid? ID, decimal? OtherCost, int? TrainDays, decimal? TrainHours, string ApplyType, decimal? ActualCost, int? DelSign, string ApplyId, DateTime? AddTime, DateTime? UpdateTime, Guid? TrainOutId, PageInfo pageInfo) where T : OutsidetrainingModel, new()
        {
            // ApplyType and ApplyId use Like and the rest use Where; TotalCost has no filter
            // argument.
            var data = Table().Where("ID", ID, SqlDbType.UniqueIdentifier).Where("OtherCost", OtherCost, SqlDbType.Decimal).Where("TrainDays", TrainDays, SqlDbType.Int)
                .Where("TrainHours", TrainHours, SqlDbType.Decimal).Like("ApplyType", ApplyType).Where("ActualCost", ActualCost, SqlDbType.Decimal).Where("DelSign", DelSign, SqlDbType.Int)
                .Like("ApplyId", ApplyId).Where("AddTime", AddTime, SqlDbType.DateTime).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("TrainOutId", TrainOutId, SqlDbType.UniqueIdentifier)
                .Query(customerToken, pageInfo);
            return OutsidetrainingModel.DataTableToList<T>(data);
        }

        /// <summary>
        /// 外送培训及其培训外出信息（tdTraMS_TrainOut），培训开始、结束时间在给定区间内；时间为空不筛选
        /// </summary>
        public DataTable GetOutsidetraining(string customerToken, string beginTrainingTime, string EndTrainingTime, int? DelSign, PageInfo pageInfo)
        {
            // Inner join: an outside-training row whose TrainOutId has no TrainOut row is not
            // returned. WHERE 1=1 lets each filter start with and.
            var sql = new System.Text.StringBuilder("select o.*, t.ProjName, t.CompanyId, t.BeginTime, t.EndTime from [tdTraMS_Outsidetraining] o inner join [tdTraMS_TrainOut] t on t.TrainOutId=o.TrainOutId where 1=1 ");
            var paras = new List<SqlParameter>();
            // Each bound is optional and independent. A begin time alone keeps trainings starting
            // on or after it, an end time alone keeps those ending on or before it, and both
            // together require the whole training to lie in the inclusive range. A non-empty
            // string that DateTime.Parse cannot read throws FormatException before any query runs.
            if (!string.IsNullOrEmpty(beginTrainingTime)) { sql.Append(" and t.BeginTime>=@BeginTime "); paras.Add(TableAccess.P("BeginTime", SqlDbType.DateTime, DateTime.Parse(beginTrainingTime))); }
            if (!string.IsNullOrEmpty(EndTrainingTime)) { sql.Append(" and t.EndTime<=@EndTime "); paras.Add(TableAccess.P("EndTime", SqlDbType.DateTime, DateTime.Parse(EndTrainingTime))); }
            // A null DelSign returns deleted and undeleted rows alike.
            if (DelSign != null) { sql.Append(" and o.DelSign=@DelSign "); paras.Add(TableAccess.P("DelSign", SqlDbType.Int, DelSign.Value)); }
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The same array goes to DoPageInfo, together with sql and pageInfo, and to
            // ExecuteDataTable with the text DoPageInfo returns.
            var p = paras.ToArray();
            return helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, sql, p, pageInfo), p, CommandType.Text);
        }
    }
}
