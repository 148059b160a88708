/*
 * Reads and writes SMS send records in tdTraMS_SmsSendRecord through a SQL helper picked by
 * customerToken. GetModelPara builds one parameter array whose names match both insertsql and
 * updatesql, so Add and Update share it. Exists and Delete bind only the RecordId key. Search adds
 * one AND condition per non-null filter, lets DoPageInfo wrap the text for paging, then runs that
 * SQL with the same parameters and maps the rows onto T.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Sms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Sms
{
    /// <summary>
    /// [tdTraMS_SmsSendRecord](短信发送记录表)
    /// </summary>
    public class SmsSendRecord : ISmsSendRecord
    {
        /// <summary>
        /// All twelve columns are written, the key included, so the caller must supply RecordId;
        /// Add never generates one.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_SmsSendRecord]([RecordId],[PeriodTime],[Content],[ModelsId],[Models],[Username],[IsSuccess],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@RecordId,@PeriodTime,@Content,@ModelsId,@Models,@Username,@IsSuccess,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// Every non-key column is overwritten, CreateTime and Creator included, so the model must
        /// carry their stored values or they are replaced.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_SmsSendRecord] set [PeriodTime]=@PeriodTime,[Content]=@Content,[ModelsId]=@ModelsId,[Models]=@Models,[Username]=@Username,[IsSuccess]=@IsSuccess,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [RecordId]=@RecordId";

        /// <summary>
        /// 参数构造
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Sms.SmsSendRecord model)
        {
            // The string fields and UpdateTime become DBNull.Value when null; the other fields are
            // bound as they stand.
            return new SqlParameter[]{
                new SqlParameter("@RecordId", SqlDbType.UniqueIdentifier){SqlValue=model.RecordId},
                new SqlParameter("@PeriodTime", SqlDbType.Int){SqlValue=model.PeriodTime},
                new SqlParameter("@Content", SqlDbType.NVarChar){SqlValue=model.Content??(object)DBNull.Value},
                new SqlParameter("@ModelsId", SqlDbType.UniqueIdentifier){SqlValue=model.ModelsId},
                new SqlParameter("@Models", SqlDbType.NVarChar){SqlValue=model.Models??(object)DBNull.Value},
                new SqlParameter("@Username", SqlDbType.VarChar){SqlValue=model.Username??(object)DBNull.Value},
                new SqlParameter("@IsSuccess", SqlDbType.Int){SqlValue=model.IsSuccess},
                new SqlParameter("@DeleteSign", SqlDbType.Int){SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue=model.Creator??(object)DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){SqlValue=model.UpdateUser??(object)DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime??(object)DBNull.Value}};
        }

        public bool Exists(string customerToken, Guid RecordId)
        {
            var paras = new[] { new SqlParameter("@RecordId", SqlDbType.UniqueIdentifier) { SqlValue = RecordId } };
            // count(1) comes back as an object, so it is converted before the comparison; any
            // matching row gives true.
            return Convert.ToInt32(DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select count(1) from [tdTraMS_SmsSendRecord] where [RecordId]=@RecordId", paras, CommandType.Text)) > 0;
        }

        public bool Add(string customerToken, Model.Sms.SmsSendRecord model)
        {
            // Returns true only when at least one row was inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, Model.Sms.SmsSendRecord model)
        {
            // Returns false when no row has the given RecordId, so a missing record is not
            // reported as an error.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid RecordId)
        {
            var paras = new[] { new SqlParameter("@RecordId", SqlDbType.UniqueIdentifier) { SqlValue = RecordId } };
            // Removes the row outright whatever its DeleteSign value; it does not set a deleted
            // flag.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("delete from [tdTraMS_SmsSendRecord] where [RecordId]=@RecordId", paras, CommandType.Text) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? RecordId, int? PeriodTime, string Content, Guid? ModelsId, string Models, string Username, int? IsSuccess, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : Model.Sms.SmsSendRecord, new()
        {
            StringBuilder strSql = new StringBuilder("select * from [tdTraMS_SmsSendRecord] where 1=1 ");
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            // Each call appends a condition and its parameter together, so the text and the
            // parameter list stay in step. For example, Content "ab%" adds " AND [Content] like
            // @Content " and an NVarChar @Content of "ab%".
            void Filter(string column, string op, SqlDbType type, object value)
            {
                // An empty Guid? or int? boxes to null, so unset filters add nothing. With every
                // filter null, all rows are returned, paged by pageInfo.
                if (value == null) return;
                strSql.Append($" AND [{column}] {op} @{column} ");
                sqlParams.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            Filter("RecordId", "=", SqlDbType.UniqueIdentifier, RecordId);
            Filter("PeriodTime", "=", SqlDbType.Int, PeriodTime);
            // like is given the value as it stands, so the caller must add % wildcards for a
            // partial match.
            Filter("Content", "like", SqlDbType.NVarChar, Content);
            Filter("ModelsId", "=", SqlDbType.UniqueIdentifier, ModelsId);
            Filter("Models", "like", SqlDbType.NVarChar, Models);
            Filter("Username", "like", SqlDbType.VarChar, Username);
            Filter("IsSuccess", "=", SqlDbType.Int, IsSuccess);
            Filter("DeleteSign", "=", SqlDbType.Int, DeleteSign);
            Filter("Creator", "like", SqlDbType.VarChar, Creator);
            // Equality on a datetime only matches the exact stored instant, not the whole day.
            Filter("CreateTime", "=", SqlDbType.DateTime, CreateTime);
            Filter("UpdateUser", "like", SqlDbType.VarChar, UpdateUser);
            Filter("UpdateTime", "=", SqlDbType.DateTime, UpdateTime);
            var paras = sqlParams.ToArray();
            // The same array goes to DoPageInfo and to ExecuteDataTable, so the parameter names in
            // the paged SQL are bound to these values.
            var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, paras, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paras, CommandType.Text);
            // Rows are mapped onto T, which can be SmsSendRecord or a subclass with a
            // parameterless constructor.
            return Model.Sms.SmsSendRecord.DataTableToList<T>(dt);
        }
    }
}
