/*
 * Maps rows of the tdTraMS_StuForm table to and from the StuForm model with parameterised SQL.
 * Each call goes to the database helper that DBConnection.GetSqlHelper returns for the customer
 * token. GetModelPara builds the twelve parameters shared by insertsql and updatesql, so Add and
 * Update bind the same names and NULL rules. Exists and Delete work on ID alone. Search builds a
 * WHERE clause from the supplied filters, passes it to the helper for paging, and converts the
 * returned table into an array of the requested model type.
 */
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 数据访问类:StuForm
    /// </summary>
    public class StuForm:IStuForm
    {

        #region 表达式
        /// <summary>
        /// 生成插入语句
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_StuForm]([ID],[StuID],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[ApplyForm],[LevelPlanId],[MoudleCode],[ProjType]) values (@ID,@StuID,@AuditState,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@ApplyForm,@LevelPlanId,@MoudleCode,@ProjType)";
        /// <summary>
        /// 生成更新语句
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_StuForm] set [StuID]=@StuID,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign, [ApplyForm]=@ApplyForm,[LevelPlanId]=@LevelPlanId,[MoudleCode]=@MoudleCode,[ProjType]=@ProjType where [ID]=@ID";
      #endregion 

        #region 构造函数
        public StuForm() { }
        #endregion

        #region 基本方法

        #region 构造参数数组
        /// <summary>
        /// 构造model参数数组
        /// </summary>
        /// <param name="model">用于构造参数数组的实体</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.ImplementProcess.StuForm model)
        {
            // The assignments below address parameters by index, so this order and those indexes
            // must change together.
            SqlParameter[] parameters = {
                   new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                   new SqlParameter("@StuID", SqlDbType.UniqueIdentifier,16),
                   new SqlParameter("@AuditState", SqlDbType.Int,4),
                   new SqlParameter("@Creator", SqlDbType.NVarChar,32),
                   new SqlParameter("@AddTime", SqlDbType.DateTime),
                   new SqlParameter("@UpdateTime", SqlDbType.DateTime),
                   new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32),
                   new SqlParameter("@DelSign", SqlDbType.Int,4),
                   new SqlParameter("@ApplyForm", SqlDbType.Int,4),
                   new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16),
                   new SqlParameter("@MoudleCode", SqlDbType.VarChar,32),
                   new SqlParameter("@ProjType", SqlDbType.Int,4)};

            // ID, StuID, Creator, AddTime, DelSign and ApplyForm are sent exactly as set on the
            // model. Only AuditState, UpdateTime, UpdatePerson, LevelPlanId, MoudleCode and
            // ProjType become NULL when unset or, for strings, blank. A blank Creator is therefore
            // stored as given, while a blank UpdatePerson is not.
            parameters[0].Value =model.ID;
            parameters[1].Value =model.StuID;
            if (model.AuditState!=null)
                parameters[2].Value =model.AuditState;
            else
                parameters[2].Value = DBNull.Value;
            parameters[3].Value =model.Creator;
            parameters[4].Value =model.AddTime;
            if (model.UpdateTime!=null)
                parameters[5].Value =model.UpdateTime;
            else
                parameters[5].Value = DBNull.Value;
            // A whitespace-only UpdatePerson is stored as NULL, matching what Search finds when
            // IsSearchUpdatePerson is set and UpdatePerson is blank.
            if (!string.IsNullOrWhiteSpace(model.UpdatePerson))
                parameters[6].Value =model.UpdatePerson;
            else
                parameters[6].Value = DBNull.Value;
            parameters[7].Value =model.DelSign;
            parameters[8].Value = model.ApplyForm;
            if (model.LevelPlanId != null)
                parameters[9].Value = model.LevelPlanId;
            else
                parameters[9].Value = DBNull.Value;
            if (!string.IsNullOrWhiteSpace(model.MoudleCode))
                parameters[10].Value = model.MoudleCode;
            else
                parameters[10].Value = DBNull.Value;
            if (model.ProjType != null)
                parameters[11].Value = model.ProjType;
            else
                parameters[11].Value = DBNull.Value;

            return parameters;
        }

        #endregion

        #region 方法
        /// <summary>
        /// 是否存在该记录 
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            // The single count for this ID is handed, with its @ID parameter, to the helper's
            // Exists, which yields the returned bool.
            strSql.Append("select count(1) from [tdTraMS_StuForm]");
            strSql.Append(" where  [ID]=@ID ");

            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16));
            paras[paras.Count - 1].Value = ID;


            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), paras.ToArray());
        }

        /// <summary>
        /// 增加一条记录
        /// </summary>
        public bool Add(string customerToken, Model.ImplementProcess.StuForm model)
        {
            string sql = StuForm.insertsql;
            // True only when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条记录
        /// </summary>
        public bool Update(string customerToken, Model.ImplementProcess.StuForm model)
        {
            // updatesql overwrites every column except ID, Creator and AddTime included, so the
            // model must carry the full record; optional fields left unset become NULL. Returns
            // false when no row has model.ID.
            string sql = StuForm.updatesql;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 删除一条记录
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_StuForm] ");
            strSql.Append(" where  [ID]=@ID ");

            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16));
            paras[paras.Count - 1].Value = ID;

            // Deletes the row outright instead of setting DelSign; the result is false when no row
            // matched.
            return  DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), System.Data.CommandType.Text) > 0;
        }

        
        /// <summary>
        /// Only AuditState, UpdateTime and UpdatePerson have IsSearch flags. With the flag on, a
        /// value filters by it, and null or blank matches rows where that column is NULL; with the
        /// flag off, the value is ignored. Every other argument filters only when it has a value,
        /// so a NULL Creator or AddTime cannot be searched for. T must be the model or a subclass
        /// with a parameterless constructor.
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, Guid? StuID, bool IsSearchAuditState, int? AuditState, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, int? ApplyForm, Guid? LevelPlanId, string MoudleCode, PageInfo pageInfo) where T : Model.ImplementProcess.StuForm, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            strSql.Append("select [ID],[StuID],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[ApplyForm],[LevelPlanId],[MoudleCode],[ProjType] ");
            // "1=1" lets every optional condition below begin with AND, even when it is the first
            // one added.
            strSql.Append("FROM tdTraMS_StuForm where 1=1 ");
            if (ID.HasValue)
            {
                strSql.Append(" AND [ID] = @ID ");
                var p = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                p.Value = ID;
                paras.Add(p);
            }
            if (StuID.HasValue)
            {
                strSql.Append(" AND [StuID] = @StuID ");
                var p = new SqlParameter("@StuID", SqlDbType.UniqueIdentifier, 16);
                p.Value = StuID;
                paras.Add(p);
            }
            if (IsSearchAuditState)
            {
                if (AuditState.HasValue)
                {
                    strSql.Append(" AND [AuditState] = @AuditState ");
                    var p = new SqlParameter("@AuditState", SqlDbType.Int, 4);
                    p.Value = AuditState;
                    paras.Add(p);
                }
                else
                {
                    strSql.Append(" AND [AuditState] is null ");
                }
            }
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                // Creator is matched with LIKE as given, so the caller supplies any % or _
                // wildcards; without them it acts as equality.
                strSql.Append(" AND [Creator] like @Creator ");
                var p = new SqlParameter("@Creator", SqlDbType.NVarChar, 32);
                p.Value = Creator;
                paras.Add(p);
            }
            if (AddTime.HasValue)
            {
                // The comparison is exact, time of day included.
                strSql.Append(" AND [AddTime] = @AddTime ");
                var p = new SqlParameter("@AddTime", SqlDbType.DateTime);
                p.Value = AddTime;
                paras.Add(p);
            }
            if (IsSearchUpdateTime)
            {
                if (UpdateTime.HasValue)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    var p = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    p.Value = UpdateTime;
                    paras.Add(p);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }
            if (IsSearchUpdatePerson)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    var p = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32);
                    p.Value = UpdatePerson;
                    paras.Add(p);
                }
            }
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                var p = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                p.Value = DelSign;
                paras.Add(p);
            }
            if (ApplyForm.HasValue)
            {
                strSql.Append(" AND [ApplyForm] = @ApplyForm ");
                var p = new SqlParameter("@ApplyForm", SqlDbType.Int, 4);
                p.Value = ApplyForm;
                paras.Add(p);
            }
            if (LevelPlanId.HasValue)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
                var p = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier);
                p.Value = LevelPlanId;
                paras.Add(p);
            }
            // A blank MoudleCode adds no condition at all.
            if (string.IsNullOrWhiteSpace(MoudleCode))
            {
            }
            else
            {
                // The operands are reversed: the stored MoudleCode is the pattern and the argument
                // is the text. A row holding "A%" matches an argument of "A01", while a row
                // holding a code without wildcards matches only an equal argument.
                strSql.Append("  AND ( @MoudleCode like [MoudleCode] ) ");
                var p = new SqlParameter("@MoudleCode", SqlDbType.VarChar, 32);
                p.Value = MoudleCode;
                paras.Add(p);
            }

            // The same array feeds both calls below, keeping every @name in strSql bound.
            var objArray = paras.ToArray();

            // DoPageInfo takes the built query, its parameters and pageInfo and returns the SQL
            // text that is executed next.
            string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, objArray, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, objArray, System.Data.CommandType.Text);
            // The model's DataTableToArray turns the returned rows into T instances.
            return Model.ImplementProcess.StuForm.DataTableToArray<T>(dt);
        }

        #endregion

        #endregion 基本方法
    }
}
