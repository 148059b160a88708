/*
 * Reads and writes trainee rows of tdTraMS_TrainImpStudent, one row per student in a training
 * implementation identified by TrainImpId. Single-row insert, update and filtered search go
 * through TableAccess, built from the columns list; GetModelPara follows that list's order and
 * names. GetList, DeleteAll and HourUpdate use hand-written SQL. GetList pages the non-deleted
 * students, DeleteAll removes every row for a TrainImpId, and HourUpdate writes one hour value to
 * all non-deleted students of a TrainImpId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TrainImpStudentModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
    /// <summary>
    /// 数据访问类：TrainImpStudent（实施班学员，表 tdTraMS_TrainImpStudent）
    /// </summary>
    public class TrainImpStudent : ITrainImpStudent
    {
        /// <summary>
        /// These names become both the bracketed column list and the @-prefixed VALUES placeholders
        /// of insertsql. A new column needs an entry here and a matching parameter in GetModelPara.
        /// </summary>
        private static readonly string[] columns = { "TrainStudentId", "TrainImpId", "StudentId", "StudentName", "CompanyId", "CompanyName", "RealIDCard", "Sex", "Job", "WorkType", "Source", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "CountClassHour" };

        /// <summary>增加一条数据</summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainImpStudent](" + string.Join(",", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(",", columns.Select(c => "@" + c)) + ")";

        /// <summary>获得对应数据库参数</summary>
        public static SqlParameter[] GetModelPara(TrainImpStudentModel m)
        {
            // Seventeen parameters, one per columns entry, in the same order and with the same
            // names.
            return new[]
            {
                TableAccess.P("TrainStudentId", SqlDbType.UniqueIdentifier, m.TrainStudentId),
                TableAccess.P("TrainImpId", SqlDbType.UniqueIdentifier, m.TrainImpId),
                TableAccess.P("StudentId", SqlDbType.VarChar, m.StudentId),
                TableAccess.P("StudentName", SqlDbType.NVarChar, m.StudentName),
                TableAccess.P("CompanyId", SqlDbType.VarChar, m.CompanyId),
                TableAccess.P("CompanyName", SqlDbType.NVarChar, m.CompanyName),
                TableAccess.P("RealIDCard", SqlDbType.VarChar, m.RealIDCard),
                TableAccess.P("Sex", SqlDbType.NVarChar, m.Sex),
                TableAccess.P("Job", SqlDbType.NVarChar, m.Job),
                TableAccess.P("WorkType", SqlDbType.NVarChar, m.WorkType),
                TableAccess.P("Source", SqlDbType.Int, m.Source),
                TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
                TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
                TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
                TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
                TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
                TableAccess.P("CountClassHour", SqlDbType.Decimal, m.CountClassHour),
            };
        }

        private static TableAccess Table() => new TableAccess("tdTraMS_TrainImpStudent", columns);

        public bool Add(string customerToken, TrainImpStudentModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainImpStudentModel model) => Table().Update(customerToken, GetModelPara(model));

        public bool Delete(string customerToken, Guid TrainStudentId)
        {
            // Removes the row outright by its key and does not use DelSign.
            return TableAccess.Execute(customerToken, "DELETE FROM [tdTraMS_TrainImpStudent] WHERE [TrainStudentId]=@TrainStudentId", TableAccess.P("TrainStudentId", SqlDbType.UniqueIdentifier, TrainStudentId));
        }

        public List<T> Search<T>(string customerToken, Guid? TrainStudentId, Guid? TrainImpId, string StudentId, string StudentName, string CompanyId, string CompanyName, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainImpStudentModel, new()
        {
            // StudentId and CompanyId are exact matches, while StudentName, CompanyName, Creator
            // and UpdatePerson go to Like. RealIDCard, Sex, Job, WorkType and CountClassHour
            // cannot be filtered here.
            var dt = Table().Where("TrainStudentId", TrainStudentId, SqlDbType.UniqueIdentifier).Where("TrainImpId", TrainImpId, SqlDbType.UniqueIdentifier)
                .Where("StudentId", StudentId, SqlDbType.VarChar).Like("StudentName", StudentName).Where("CompanyId", CompanyId, SqlDbType.VarChar).Like("CompanyName", CompanyName)
                .Where("Source", Source, SqlDbType.Int).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson)
                .Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return TrainImpStudentModel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 培训班未删除的学员，searchText 匹配工号或姓名（包含）
        /// </summary>
        public DataTable GetList(string customerToken, Guid? trainImpId, string searchText, PageInfo pageInfo)
        {
            // DelSign=0 is fixed, so rows marked deleted never appear; each optional filter adds
            // its own AND.
            string sql = "SELECT * FROM [tdTraMS_TrainImpStudent] WHERE DelSign=0";
            var paras = new List<SqlParameter>();
            if (trainImpId != null)
            {
                sql += " AND TrainImpId=@TrainImpId";
                paras.Add(TableAccess.P("TrainImpId", SqlDbType.UniqueIdentifier, trainImpId));
            }
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // One parameter serves both sides of the OR. searchText is trimmed and wrapped in
                // %, so "  1024 " becomes "%1024%" and matches any StudentId or StudentName
                // containing 1024. A null, empty or whitespace-only searchText adds no filter.
                sql += " AND (StudentId LIKE @searchText OR StudentName LIKE @searchText)";
                paras.Add(TableAccess.P("searchText", SqlDbType.NVarChar, "%" + searchText.Trim() + "%"));
            }
            var helper = DBConnection.GetSqlHelper(customerToken);
            var arr = paras.ToArray();
            // The same parameter array goes to DoPageInfo and to ExecuteDataTable, so the paged
            // statement may use only the placeholders added above.
            return helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, sql, arr, pageInfo), arr);
        }

        /// <summary>删除培训班的全部学员</summary>
        public bool DeleteAll(string customerToken, Guid impId)
        {
            // Rows are deleted whatever their DelSign, so students already marked deleted are
            // removed too.
            return TableAccess.Execute(customerToken, "DELETE FROM [tdTraMS_TrainImpStudent] WHERE [TrainImpId]=@TrainImpId", TableAccess.P("TrainImpId", SqlDbType.UniqueIdentifier, impId));
        }

        /// <summary>把培训班未删除学员的结业学时设为 classHour</summary>
        public bool HourUpdate(string customerToken, Guid trainImpId, decimal classHour)
        {
            // Every non-deleted student of the implementation gets the same classHour value; rows
            // with DelSign other than 0 keep their old value.
            return TableAccess.Execute(customerToken, "UPDATE [tdTraMS_TrainImpStudent] SET CountClassHour=@CountClassHour WHERE TrainImpId=@TrainImpId AND DelSign=0",
                TableAccess.P("CountClassHour", SqlDbType.Decimal, classHour), TableAccess.P("TrainImpId", SqlDbType.UniqueIdentifier, trainImpId));
        }
    }
}
