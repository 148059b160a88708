/*
 * Maps exam-score rows of tdTraMS_TrainImpExamScore to SQL through TableAccess, built from the
 * table name and the static columns list. The columns array generates the insert statement, and
 * GetModelPara supplies one parameter per column under the same names, so the two must change
 * together. Exists, Add, Update and Search go through TableAccess. Delete writes its statement by
 * hand so that optional key parts are added only when they are given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TrainImpExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
    /// <summary>
    /// 数据访问类：TrainImpExamScore（培训班考试成绩，表 tdTraMS_TrainImpExamScore）
    /// </summary>
    public class TrainImpExamScore : ITrainImpExamScore
    {
        private static readonly string[] columns = { "TrainExamScoreId", "TrainExamId", "TrainStudentId", "TrainImpId", "ExamScore", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "ExamScoreType" };

        /// <summary>增加一条数据</summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainImpExamScore](" + string.Join(",", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(",", columns.Select(c => "@" + c)) + ")";

        /// <summary>获得对应数据库参数</summary>
        public static SqlParameter[] GetModelPara(TrainImpExamScoreModel m)
        {
            // One parameter per entry of columns, with the same names and in the same order.
            return new[]
            {
                TableAccess.P("TrainExamScoreId", SqlDbType.UniqueIdentifier, m.TrainExamScoreId),
                TableAccess.P("TrainExamId", SqlDbType.UniqueIdentifier, m.TrainExamId),
                TableAccess.P("TrainStudentId", SqlDbType.UniqueIdentifier, m.TrainStudentId),
                TableAccess.P("TrainImpId", SqlDbType.UniqueIdentifier, m.TrainImpId),
                TableAccess.P("ExamScore", SqlDbType.Decimal, m.ExamScore),
                TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
                TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
                TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
                TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
                TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
                TableAccess.P("ExamScoreType", SqlDbType.NVarChar, m.ExamScoreType),
            };
        }

        /// <summary>
        /// Builds a new TableAccess on every call, so filters chained for one query start from a
        /// fresh instance instead of a shared one.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainImpExamScore", columns);

        /// <summary>
        /// TrainExamScoreId is always passed; the other three keys are nullable and go to Where as
        /// given.
        /// </summary>
        private static TableAccess Keys(Guid TrainExamScoreId, Guid? TrainExamId, Guid? TrainStudentId, Guid? TrainImpId)
        {
            return Table().Where("TrainExamScoreId", TrainExamScoreId, SqlDbType.UniqueIdentifier).Where("TrainExamId", TrainExamId, SqlDbType.UniqueIdentifier)
                .Where("TrainStudentId", TrainStudentId, SqlDbType.UniqueIdentifier).Where("TrainImpId", TrainImpId, SqlDbType.UniqueIdentifier);
        }

        public bool Exists(string customerToken, Guid TrainExamScoreId, Guid? TrainExamId, Guid? TrainStudentId, Guid? TrainImpId) => Keys(TrainExamScoreId, TrainExamId, TrainStudentId, TrainImpId).Any(customerToken);
        public bool Add(string customerToken, TrainImpExamScoreModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainImpExamScoreModel model) => Table().Update(customerToken, GetModelPara(model));

        public bool Delete(string customerToken, Guid TrainExamScoreId, Guid? TrainExamId, Guid? TrainStudentId, Guid? TrainImpId)
        {
            var paras = new List<SqlParameter> { TableAccess.P("TrainExamScoreId", SqlDbType.UniqueIdentifier, TrainExamScoreId) };
            string sql = "DELETE FROM [tdTraMS_TrainImpExamScore] WHERE [TrainExamScoreId]=@TrainExamScoreId";
            // Only the optional keys that are non-null extend the WHERE clause. For example, with
            // only TrainImpId set the statement ends "WHERE [TrainExamScoreId]=@TrainExamScoreId
            // AND [TrainImpId]=@TrainImpId". The column names come from this fixed tuple array,
            // not from callers.
            foreach (var k in new[] { ("TrainExamId", TrainExamId), ("TrainStudentId", TrainStudentId), ("TrainImpId", TrainImpId) }.Where(k => k.Item2 != null))
            {
                sql += " AND [" + k.Item1 + "]=@" + k.Item1;
                paras.Add(TableAccess.P(k.Item1, SqlDbType.UniqueIdentifier, k.Item2));
            }
            return TableAccess.Execute(customerToken, sql, paras.ToArray());
        }

        public List<T> Search<T>(string customerToken, Guid? TrainExamScoreId, Guid? TrainExamId, Guid? TrainStudentId, Guid? TrainImpId, decimal? ExamScore, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainImpExamScoreModel, new()
        {
            // Text fields go to Like and the rest to exact Where. ExamScoreType is in columns but
            // is not offered as a filter.
            var dt = Table().Where("TrainExamScoreId", TrainExamScoreId, SqlDbType.UniqueIdentifier).Where("TrainExamId", TrainExamId, SqlDbType.UniqueIdentifier)
                .Where("TrainStudentId", TrainStudentId, SqlDbType.UniqueIdentifier).Where("TrainImpId", TrainImpId, SqlDbType.UniqueIdentifier).Where("ExamScore", ExamScore, SqlDbType.Decimal)
                .Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime)
                .Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            // Rows are mapped to T by the model's static DataTableToList.
            return TrainImpExamScoreModel.DataTableToList<T>(dt);
        }
    }
}
