/*
 * Reads and writes rows of the tdTraMS_TrainType table in the database chosen by a customer token.
 * Each method asks DBConnection for a helper by that token and runs one parameterized statement.
 * Add and Update both take their parameters from GetModelPara. Search builds its WHERE clause step
 * by step, passes it to SqlHelper_Extend.DoPageInfo, and maps the resulting table to model
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common
{
    /// <summary>
    /// 数据访问类:培训类型表[tdTraMS_TrainType]
    /// </summary>
    public class TrainType : TortaVia.NetTrmp.TrainPlan.IDAL.Common.ITrainType
    {
        /// <summary>
        /// The column list and parameter names must stay in step with GetModelPara, which supplies
        /// every @ name used here.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainType]([ID],[TrainType],[Remark],[Creator],[AddDate],[DelSign],[ExtendData],[Year],[ViewFormId],[EditFormId]) values (@ID,@TrainType,@Remark,@Creator,@AddDate,@DelSign,@ExtendData,@Year,@ViewFormId,@EditFormId)";
        /// <summary>
        /// Every column except ID is overwritten from the model, so model fields left null are
        /// written as NULL; ID serves only as the match key.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainType] set [TrainType]=@TrainType,[Remark]=@Remark,[Creator]=@Creator,[AddDate]=@AddDate,[DelSign]=@DelSign,[ExtendData]=@ExtendData,[Year]=@Year,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId where [ID]=@ID";

        /// <summary>
        /// Converts a null value to DBNull.Value so SQL Server receives NULL; a nullable struct
        /// without a value boxes to null and takes the same path.
        /// </summary>
        static SqlParameter P(string name, SqlDbType type, object value) => new SqlParameter(name, type) { Value = value ?? DBNull.Value };

        /// <summary>
        /// Returns a fresh array on each call, so parameters are never shared between two commands.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Common.TrainTypeInfo model)
        {
            return new[] {
                P("@ID", SqlDbType.UniqueIdentifier, model.ID),
                P("@TrainType", SqlDbType.NVarChar, model.TrainType),
                P("@Remark", SqlDbType.NVarChar, model.Remark),
                P("@Creator", SqlDbType.VarChar, model.Creator),
                P("@AddDate", SqlDbType.DateTime, model.AddDate),
                P("@DelSign", SqlDbType.Int, model.DelSign),
                P("@ExtendData", SqlDbType.Xml, model.ExtendData),
                P("@Year", SqlDbType.Int, model.Year),
                P("@ViewFormId", SqlDbType.UniqueIdentifier, model.ViewFormId),
                P("@EditFormId", SqlDbType.UniqueIdentifier, model.EditFormId)
            };
        }

        public bool Exists(string customerToken, Guid ID)
        {
            // count(1) yields zero or more, and Convert.ToInt32 turns the scalar into an int for
            // the test.
            object n = DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select count(1) from [tdTraMS_TrainType] where [ID]=@ID", new[] { P("@ID", SqlDbType.UniqueIdentifier, ID) }, CommandType.Text);
            return Convert.ToInt32(n) > 0;
        }

        public bool Add(string customerToken, Model.Common.TrainTypeInfo model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, Model.Common.TrainTypeInfo model)
        {
            // Returns false when no row has model.ID, because the WHERE clause then matches
            // nothing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid ID)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("delete from [tdTraMS_TrainType] where [ID]=@ID", new[] { P("@ID", SqlDbType.UniqueIdentifier, ID) }, CommandType.Text) > 0;
        }

        /// <summary>
        /// ID, DelSign and the form ids filter when not null; the others when their IsSearch flag is set
        /// (TrainType and Remark with like).
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, bool IsSearchTrainType, string TrainType, bool IsSearchRemark, string Remark, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchExtendData, string ExtendData, bool IsSearchYear, int? Year, Guid? ViewFormId, Guid? EditFormId, PageInfo pageInfo) where T : Model.Common.TrainTypeInfo, new()
        {
            // Starting with where 1=1 lets each filter below append its own leading and.
            StringBuilder strSql = new StringBuilder("select * from [tdTraMS_TrainType] where 1=1 ");
            List<SqlParameter> ps = new List<SqlParameter>();
            // Shares strSql and ps with the method. If use is false, nothing is added. If the
            // value is null, the column is tested with is null and no parameter is added. For
            // example, IsSearchCreator true with Creator null yields and [Creator] is null.
            void Filter(bool use, string column, SqlDbType type, object value, string op = "=")
            {
                if (!use) return;
                if (value == null) { strSql.Append($" and [{column}] is null "); return; }
                strSql.Append($" and [{column}] {op} @{column} ");
                ps.Add(P("@" + column, type, value));
            }
            // These checks pass only for non-null values, so ID, DelSign and the form ids never
            // reach the is null branch.
            Filter(ID != null, "ID", SqlDbType.UniqueIdentifier, ID);
            // No wildcards are added, so the caller must include them: "Safety%" matches names
            // starting with Safety, while "Safety" matches only that exact text.
            Filter(IsSearchTrainType, "TrainType", SqlDbType.NVarChar, TrainType, "like");
            Filter(IsSearchRemark, "Remark", SqlDbType.NVarChar, Remark, "like");
            Filter(IsSearchCreator, "Creator", SqlDbType.VarChar, Creator);
            Filter(IsSearchAddDate, "AddDate", SqlDbType.DateTime, AddDate);
            Filter(DelSign != null, "DelSign", SqlDbType.Int, DelSign);
            Filter(IsSearchExtendData, "ExtendData", SqlDbType.NVarChar, ExtendData);
            Filter(IsSearchYear, "Year", SqlDbType.Int, Year);
            Filter(ViewFormId != null, "ViewFormId", SqlDbType.UniqueIdentifier, ViewFormId);
            Filter(EditFormId != null, "EditFormId", SqlDbType.UniqueIdentifier, EditFormId);
            // The same array goes to both DoPageInfo and ExecuteDataTable, so every parameter the
            // built SQL refers to must already be in ps.
            SqlParameter[] param = ps.ToArray();
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
            return Model.Common.TrainTypeInfo.DataTableToArray<T>(DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text));
        }
    }
}
