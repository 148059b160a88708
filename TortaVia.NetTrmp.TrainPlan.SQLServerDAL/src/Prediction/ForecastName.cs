/*
 * Persists and queries rows of the tdTraMS_ForecastName table through the SQL helper that
 * DBConnection returns for each customer token. Add and Update both bind the sixteen-parameter
 * array built by GetModelPara, so insertsql and updatesql may reference only those names. Search
 * builds a WHERE clause from the supplied filters, using a contains match on Name and a
 * start-or-end-in-range test on the two times. It passes that clause with the page settings to
 * SqlHelper_Extend.DoPageInfo, runs the SQL it returns and maps the resulting table onto model
 * objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.Certificate.Prediction;
using TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction;
using TortaVia.Utility.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Prediction
{ 
    /// <summary>
    /// Rows are keyed by the Guid ID column; the class holds no instance state, only the two static
    /// SQL strings.
    /// </summary>
    public class ForecastName: IForecastName
    {
        /// <summary>
        /// Inserts all sixteen columns including ID, so the caller supplies the key. The column and
        /// parameter are spelled StartTme throughout, and that spelling must stay identical across
        /// both statements and GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_ForecastName]("+
                                  "[ID],"+
                                  "[Name],"+
                                  "[Number],"+
                                  "[Type],"+
                                  "Project,"+
                                  "[EndTime],"+
                                  "[StartTme],"+
                                  "[LeadShift],"+
                                  "[Teacher],"+
                                  "[Creator],"+
                                  "[AddTime],"+
                                  "[UpdateTime],"+
                                  "[UpdatePerson],"+
                                  "[DelSign],Code,QualificationsType"+
                                  ") "+
"values ("+
                                  "@ID,"+
                                  "@Name,"+
                                  "@Number,"+
                                  "@Type,"+
                                  "@Project,"+
                                  "@EndTime,"+
                                  "@StartTme,"+
                                  "@LeadShift,"+
                                  "@Teacher,"+
                                  "@Creator,"+
                                  "@AddTime,"+
                                  "@UpdateTime,"+
                                  "@UpdatePerson,"+
                                  "@DelSign,@Code,@QualificationsType"+
                                  ")";

        /// <summary>
        /// Rewrites every non-key column, Creator and AddTime included, so callers should load the
        /// existing record and change only what they intend before calling Update.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_ForecastName] set " +
                                            "[Name]=@Name,[Number]=@Number,[Type]=@Type,[EndTime]=@EndTime,[StartTme]=@StartTme,[LeadShift]=@LeadShift,[Teacher]=@Teacher,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,Project=@Project,Code=@Code,QualificationsType=@QualificationsType WHERE [ID]=@ID";


        /// <summary>
        /// Parameters are listed in a different order from the columns in insertsql, which does no
        /// harm because they bind by name. Type, Project, Code, UpdateTime and UpdatePerson are
        /// sent as DBNull.Value when null; the rest are assigned directly from the model.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Certificate.Prediction.ForecastName model)
        {
            SqlParameter[] parameters =  {
					new SqlParameter("@ID",SqlDbType.UniqueIdentifier){SqlValue=model.ID},
					new SqlParameter("@Name",SqlDbType.NVarChar){SqlValue=model.Name},
					new SqlParameter("@Number",SqlDbType.Int){SqlValue=model.Number},
					new SqlParameter("@Type",SqlDbType.UniqueIdentifier){SqlValue=model.Type==null?DBNull.Value:(object)model.Type},
					new SqlParameter("@Project",SqlDbType.NVarChar){SqlValue=model.Project==null?DBNull.Value:(object)model.Project},
					new SqlParameter("@Code",SqlDbType.NVarChar){SqlValue=model.Code==null?DBNull.Value:(object)model.Code},
					new SqlParameter("@EndTime",SqlDbType.DateTime){SqlValue=model.EndTime},
					new SqlParameter("@StartTme",SqlDbType.DateTime){SqlValue=model.StartTme},
					new SqlParameter("@LeadShift",SqlDbType.NVarChar){SqlValue=model.LeadShift},
					new SqlParameter("@Teacher",SqlDbType.NVarChar){SqlValue=model.Teacher},
					new SqlParameter("@Creator",SqlDbType.NVarChar){SqlValue=model.Creator},
					new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime==null?DBNull.Value:(object) model.UpdateTime},
					new SqlParameter("@UpdatePerson",SqlDbType.VarChar){SqlValue=model.UpdatePerson==null?DBNull.Value:(object)model.UpdatePerson},
					new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign},
                    new SqlParameter("@QualificationsType",SqlDbType.NVarChar){SqlValue=model.QualificationsType},

            };
            return parameters;
        }

        /// <summary>
        /// 添加表记录。
        /// </summary>
        /// <param name="model">Model.Certificate.Prediction.ForecastName 模型</param>
        /// <param name="customerToken"></param>
        /// <returns>操作是否成功</returns>
        public bool Add(string customerToken,Model.Certificate.Prediction.ForecastName model)
        {
            bool success = false;

            IList<SqlParameter> parameters = ForecastName.GetModelPara(model);
            // True when the insert affected at least one row.
            success = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(ForecastName.insertsql, parameters) > 0;
            
            return success;
        }

        /// <summary>
        /// 更新当前模型对应的数据库记录
        /// </summary>
        /// <param name="model">Model.Certificate.Prediction.ForecastName 模型，及其属性</param>
        /// <param name="customerToken"></param>
        /// <returns>操作是否成功</returns>
        public bool Update(string customerToken,Model.Certificate.Prediction.ForecastName model)
        {
            bool success = false;

            IList<SqlParameter> parameters = ForecastName.GetModelPara(model);
            // False when no row has the model's ID, since zero rows are then affected.
            success = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(ForecastName.updatesql, parameters) > 0;
            
            return success;
        }

        /// <summary>
        /// 删除数据库记录
        /// </summary>       
        public bool Delete(string customerToken,Guid ID)
        {
		
            // Removes the row outright by ID without checking DelSign; an ID that does not exist
            // yields false.
            string sql = "DELETE FROM [tdTraMS_ForecastName] WHERE " +
 " [ID]=@ID ";
 
            SqlParameter[] parameters = {
					new SqlParameter("@ID",SqlDbType.UniqueIdentifier){SqlValue=ID}
};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameters) > 0;

        }

        /// <summary>
        /// 按条件查询数据返回实体对象集合
        /// </summary> 
        public List<T> Search<T>(
	            string customerToken,
				Guid? ID,
				string Name,
				int? Number,
				Guid? Type,
				DateTime? EndTime,
				DateTime? StartTme,
				string LeadShift,
				string Teacher,
				string Creator,
				DateTime? AddTime,
				DateTime? UpdateTime,
				string UpdatePerson,
				int? DelSign,PageInfo pageInfo) where T : Model.Certificate.Prediction.ForecastName, new() {
            // Any filter left null adds no condition, and Name also adds none when empty; Project,
            // Code and QualificationsType have no filter parameters here.
            StringBuilder srcSql = new StringBuilder();
            List<SqlParameter> plist = new List<SqlParameter>();

            #region StringBuilder sql and list<SqlParameter> plit

            // The always-true 1=1 lets each optional condition be appended with a leading AND.
            srcSql.Append("SELECT * FROM [tdTraMS_ForecastName] WHERE 1=1 ");

            if (ID != null)
            {
                srcSql.Append(" AND [ID] = @ID ");
                SqlParameter dmpara = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ID.Value };
                plist.Add(dmpara);
            }
            // Unlike the other text filters, Name is wrapped in % on both sides for a contains
            // match, so "abc" becomes "%abc%"; an empty string adds no filter at all.
            if (!string.IsNullOrEmpty(Name))
            {
                srcSql.Append(" AND [Name] like @Name ");
                SqlParameter dmpara = new SqlParameter("@Name", SqlDbType.NVarChar, 62) { SqlValue = "%" + Name + "%" };
                plist.Add(dmpara);
            }
            if (Number != null)
            {
                srcSql.Append(" AND [Number] = @Number ");
                SqlParameter dmpara = new SqlParameter("@Number", SqlDbType.Int, 4) { SqlValue = Number.Value };
                plist.Add(dmpara);
            }
            // A Type of Guid.Empty is treated like null and means no filter.
            if (Type != null && Type !=Guid.Empty)
            {
                srcSql.Append(" AND [Type] = @Type ");
                SqlParameter dmpara = new SqlParameter("@Type", SqlDbType.UniqueIdentifier, 16) { SqlValue = Type.Value };
                plist.Add(dmpara);
            }
            // The time filter applies only when both ends are non-null and neither is
            // DateTime.MinValue; otherwise neither time limits the results. BETWEEN is inclusive,
            // so a row matches when its start or its end falls inside the range. For a search from
            // day 10 to day 20, a row running from day 5 to day 12 matches through its end, while
            // a row running from day 5 to day 25 has neither end inside and is left out.
            if (EndTime != null && StartTme != null && StartTme!= DateTime.MinValue && EndTime != DateTime.MinValue)
            {
                srcSql.Append(" AND ((StartTme between @StartTme and @EndTime) or (EndTime between @StartTme and @EndTime)) ");
                SqlParameter stpara = new SqlParameter("@StartTme", SqlDbType.DateTime) { SqlValue = StartTme.Value };
                SqlParameter etpara = new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = EndTime.Value };
                plist.Add(stpara);
                plist.Add(etpara);

            }
            // LeadShift, Teacher, Creator and UpdatePerson are used as LIKE patterns exactly as
            // passed, so the caller must add any wildcards; without them the whole value has to
            // match.
            if (LeadShift != null)
            {
                srcSql.Append(" AND [LeadShift] like @LeadShift ");
                SqlParameter dmpara = new SqlParameter("@LeadShift", SqlDbType.NVarChar, 32) { SqlValue = LeadShift };
                plist.Add(dmpara);
            }
            if (Teacher != null)
            {
                srcSql.Append(" AND [Teacher] like @Teacher ");
                SqlParameter dmpara = new SqlParameter("@Teacher", SqlDbType.NVarChar, 32) { SqlValue = Teacher };
                plist.Add(dmpara);
            }
            if (Creator != null)
            {
                srcSql.Append(" AND [Creator] like @Creator ");
                SqlParameter dmpara = new SqlParameter("@Creator", SqlDbType.NVarChar, 32) { SqlValue = Creator };
                plist.Add(dmpara);
            }
            if (AddTime != null)
            {
                srcSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter dmpara = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                plist.Add(dmpara);
            }
            if (UpdateTime != null)
            {
                srcSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter dmpara = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                plist.Add(dmpara);
            }
            if (UpdatePerson != null)
            {
                srcSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter dmpara = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                plist.Add(dmpara);
            }
            if (DelSign != null)
            {
                srcSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter dmpara = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                plist.Add(dmpara);
            }
			#endregion
            SqlParameter[] parameter = plist.ToArray();

            // The same parameter array goes to DoPageInfo together with srcSql and pageInfo, and
            // again to ExecuteDataTable for the SQL that DoPageInfo returns.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), srcSql, parameter, pageInfo);

            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameter, CommandType.Text);
 
            // DataTableToList maps the rows to T, which may be any ForecastName subtype that has a
            // parameterless constructor.
            return Model.Certificate.Prediction.ForecastName.DataTableToList<T>(dt);
           
        }

    }
}
