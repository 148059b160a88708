/*
 * Builds parameterized SQL for the course rows of a training plan in tdTraMS_PlanCost_Course and
 * runs it through the helper that DBConnection.GetSqlHelper returns for a customer token. The
 * shared insertsql and updatesql texts and GetModelPara's parameter array are reused by the
 * single-row methods, by the batch methods, and together with Teacher's matching members when
 * courses and teachers are saved as one statement list. The batch methods build a list of SQL
 * texts and a parallel list of parameter arrays and hand both to ExeMulitSqlWithTrans. The search
 * methods append optional filters and let SqlHelper_Extend.DoPageInfo wrap the query for paging
 * before it is executed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.Utility;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanCost
{
    /// <summary>
    /// 课程安排数据访问类
    /// </summary>
    public class Course : ICourse
    {
        #region  BasicMethod
        /// <summary>
        /// 语句变量
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_PlanCost_Course]([CourseId],[Year],[ProjType],[ProjId],[Period],[Name],[ClassHour],[Cost],[TeachForm],[BTime],[ETime],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@CourseId,@Year,@ProjType,@ProjId,@Period,@Name,@ClassHour,@Cost,@TeachForm,@BTime,@ETime,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
        /// <summary>
        /// 语句变量
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanCost_Course] set [Year]=@Year,[ProjType]=@ProjType,[ProjId]=@ProjId,[Period]=@Period,[Name]=@Name,[ClassHour]=@ClassHour,[Cost]=@Cost,[TeachForm]=@TeachForm,[BTime]=@BTime,[ETime]=@ETime,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [CourseId]=@CourseId";

        /// <summary>
        /// 获取参数
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course model)
        {
            // Both insertsql and updatesql take this same array: insert uses every parameter, and
            // update uses CourseId as the WHERE key and the rest as new values. Only TeachForm,
            // Remark, UpdateUser and UpdateTime are turned into DBNull when null; the other values
            // are passed as they are.
            return new[]
			{
				
				new SqlParameter("@CourseId", SqlDbType.UniqueIdentifier) { SqlValue = model.CourseId },
				new SqlParameter("@Year", SqlDbType.Int) { SqlValue = model.Year },
				new SqlParameter("@ProjType", SqlDbType.Int) { SqlValue = model.ProjType },
				new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier) { SqlValue = model.ProjId },
				new SqlParameter("@Period", SqlDbType.Int) { SqlValue = model.Period },
				new SqlParameter("@Name", SqlDbType.VarChar) { SqlValue = model.Name },
				new SqlParameter("@ClassHour", SqlDbType.Decimal) { SqlValue = model.ClassHour },
				new SqlParameter("@Cost", SqlDbType.Decimal) { SqlValue = model.Cost },
				new SqlParameter("@TeachForm", SqlDbType.VarChar) { SqlValue = (object)model.TeachForm ?? DBNull.Value },
				new SqlParameter("@BTime", SqlDbType.DateTime) { SqlValue = model.BTime },
				new SqlParameter("@ETime", SqlDbType.DateTime) { SqlValue = model.ETime },
				new SqlParameter("@Remark", SqlDbType.NVarChar) { SqlValue = (object)model.Remark ?? DBNull.Value },
				new SqlParameter("@DeleteSign", SqlDbType.Int) { SqlValue = model.DeleteSign },
				new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = model.Creator },
				new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = model.CreateTime },
				new SqlParameter("@UpdateUser", SqlDbType.VarChar) { SqlValue = (object)model.UpdateUser ?? DBNull.Value },
				new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime ?? DBNull.Value }
			};
        }
        #endregion  BasicMethod
        #region  ExtensionMethod
        /// <summary>
        /// 新增一条数据
        /// </summary>
        /// <param name="customerToken">数据库操作类</param>
        /// <param name="model">课程安排</param>
        /// <returns>bool</returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course model)
        {
            // Returns true when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">数据库操作类</param>
        /// <param name="model">课程安排</param>
        /// <returns></returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course model)
        {
            // Every column except the key is overwritten, Creator and CreateTime included, so the
            // model must carry their stored values. The result is false when no row has the
            // model's CourseId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">数据库操作类</param>
        /// <param name="CourseId">课程安排ID</param>
        public bool Delete(string customerToken, System.Guid CourseId)
        {
            // Removes the row outright; the DeleteSign column is not used here, and the result is
            // false when no row has that id.
            var strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_PlanCost_Course] WHERE  [CourseId]=@CourseId ");
            SqlParameter[] parameters = {
					new SqlParameter("@CourseId", SqlDbType.UniqueIdentifier) { SqlValue = CourseId }			};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 根据查询条件返回该表中符合条件的【课程安排】
        /// </summary>
        /// <param name="customerToken">数据库操作类</param>
        /// <returns>课程安排</returns>
        public List<T> Search<T>(string customerToken, Guid? CourseId, int? Year, int? ProjType, Guid? ProjId, int? Period, string Name, decimal? ClassHour, decimal? Cost, string TeachForm, DateTime? BTime, DateTime? ETime, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course, new()
        {
            // Each non-null argument appends one AND clause and its parameter, and the constant
            // "WHERE 1=1" lets every clause start with AND. With Year and Name set, for example,
            // the text becomes "... WHERE 1=1 AND [Year] = @Year AND [Name] like @Name" with two
            // parameters. With every argument null, the whole table is returned, subject to
            // paging.
            var strSql = new StringBuilder();
            List<SqlParameter> sp = new List<SqlParameter>();
            strSql.Append("SELECT * FROM [tdTraMS_PlanCost_Course] WHERE 1=1 ");

            if (CourseId != null)
            {
                strSql.Append(" AND [CourseId] = @CourseId ");
                SqlParameter spCourseId = new SqlParameter("@CourseId", SqlDbType.UniqueIdentifier, 16) { SqlValue = CourseId.Value };
                sp.Add(spCourseId);
            }
            if (Year != null)
            {
                strSql.Append(" AND [Year] = @Year ");
                SqlParameter spYear = new SqlParameter("@Year", SqlDbType.Int, 4) { SqlValue = Year.Value };
                sp.Add(spYear);
            }
            if (ProjType != null)
            {
                strSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter spProjType = new SqlParameter("@ProjType", SqlDbType.Int, 4) { SqlValue = ProjType.Value };
                sp.Add(spProjType);
            }
            if (ProjId != null)
            {
                strSql.Append(" AND [ProjId] = @ProjId ");
                SqlParameter spProjId = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjId.Value };
                sp.Add(spProjId);
            }
            if (Period != null)
            {
                strSql.Append(" AND [Period] = @Period ");
                SqlParameter spPeriod = new SqlParameter("@Period", SqlDbType.Int, 4) { SqlValue = Period.Value };
                sp.Add(spPeriod);
            }
            if (Name != null)
            {
                // The value is matched with LIKE, so the caller supplies any wildcards: "%abc%"
                // finds names containing abc, while a value with no wildcard acts as an exact
                // match. An empty string is not null, so it still adds the clause.
                strSql.Append(" AND [Name] like @Name ");
                SqlParameter spName = new SqlParameter("@Name", SqlDbType.VarChar, 256) { SqlValue = Name };
                sp.Add(spName);
            }
            if (ClassHour != null)
            {
                strSql.Append(" AND [ClassHour] = @ClassHour ");
                SqlParameter spClassHour = new SqlParameter("@ClassHour", SqlDbType.Decimal, 5) { SqlValue = ClassHour.Value };
                sp.Add(spClassHour);
            }
            if (Cost != null)
            {
                strSql.Append(" AND [Cost] = @Cost ");
                SqlParameter spCost = new SqlParameter("@Cost", SqlDbType.Decimal, 5) { SqlValue = Cost.Value };
                sp.Add(spCost);
            }
            if (TeachForm != null)
            {
                strSql.Append(" AND [TeachForm] like @TeachForm ");
                SqlParameter spTeachForm = new SqlParameter("@TeachForm", SqlDbType.VarChar, 32) { SqlValue = TeachForm };
                sp.Add(spTeachForm);
            }
            if (BTime != null)
            {
                // Date columns are compared for exact equality, so a filter value must match the
                // stored date and time to the tick that SQL Server keeps; no range is built.
                strSql.Append(" AND [BTime] = @BTime ");
                SqlParameter spBTime = new SqlParameter("@BTime", SqlDbType.DateTime) { SqlValue = BTime.Value };
                sp.Add(spBTime);
            }
            if (ETime != null)
            {
                strSql.Append(" AND [ETime] = @ETime ");
                SqlParameter spETime = new SqlParameter("@ETime", SqlDbType.DateTime) { SqlValue = ETime.Value };
                sp.Add(spETime);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter spRemark = new SqlParameter("@Remark", SqlDbType.NVarChar, 128) { SqlValue = Remark };
                sp.Add(spRemark);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter spDeleteSign = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                sp.Add(spDeleteSign);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter spCreator = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                sp.Add(spCreator);
            }
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter spCreateTime = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                sp.Add(spCreateTime);
            }
            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter spUpdateUser = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                sp.Add(spUpdateUser);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter spUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                sp.Add(spUpdateTime);
            }
            // The same parameter array goes to DoPageInfo and to the execution, so any parameters
            // the paging step relies on must already be in it.
            var spAry = sp.ToArray();
            var strPageSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spAry, pageInfo);
            DataTable dt =DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strPageSql, spAry);
            // The result table is converted to a list of T by the model's DataTableToList, which
            // is why T must derive from the course model and have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 同时批量添加列表
        /// </summary>
        /// <param name="customerToken">数据库操作类</param>
        /// <param name="courses">课程安排</param>
        public bool AddList(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course> courses)
        {
            // Both lists grow one entry per course, so position i of the SQL list pairs with
            // position i of the parameter list. An empty course list hands two empty lists to
            // ExeMulitSqlWithTrans.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> paralist = new List<SqlParameter[]>();
            foreach (TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course course in courses)
            {
                sqlList.Add(insertsql);
                paralist.Add(GetModelPara(course));
            }
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqlList, paralist);
        }

        /// <summary>
        /// 将课程安排实体集合保存至数据库中（在删除当前全部计划明细的同时保存）
        /// </summary>
        /// <param name="customerToken">数据库操作类</param>
        /// <param name="year">年度</param>
        /// <param name="projType">计划类型 </param>
        /// <param name="projId">计划年度标识</param>
        /// <param name="courses">要将保存到的数据库的实体的集合</param>
        /// <param name="teachers">教师</param>
        /// <param name="period">期次</param>
        public bool SaveData(string customerToken, int year, int projType, Guid projId, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course> courses, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher> teachers, int? period)
        {
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> paralist = new List<SqlParameter[]>();
            // A single space keeps the SQL well formed when the period filter is left out of both
            // deletes.
            string StrPeriod = " ";
            if (period.HasValue)
                StrPeriod= " AND [Period]=@Period ";
            // The two deletes run as one batch in the same transaction as the inserts, so the
            // plan's old rows and the new ones are never both visible. Teachers are deleted before
            // courses. When period is null the period filter is left out and all periods of the
            // plan are removed.
            sqlList.Add("DELETE FROM [tdTraMS_PlanCost_Teacher] WHERE [Year]=@Year AND [ProjType]=@ProjType AND [ProjId]=@ProjId "+ StrPeriod+ " ;"
                + "DELETE FROM [tdTraMS_PlanCost_Course] WHERE [Year]=@Year AND [ProjType]=@ProjType AND [ProjId]=@ProjId "+ StrPeriod+ "" + " ;");
            // One parameter array serves both DELETE statements of the batch, since they share the
            // same names.
            paralist.Add(new[] { new SqlParameter("@Year", year), new SqlParameter("@ProjType", projType), new SqlParameter("@ProjId", projId), new SqlParameter("@Period", period) 
                });
            // New rows are inserted only when courses has items; with a null or empty list the
            // call only clears the plan's existing teachers and courses.
            if (courses!=null&&courses.Count>0)
            {
                foreach (TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course item in courses)
                {
                    sqlList.Add(insertsql);
                    paralist.Add(GetModelPara(item));
                }
                // Teachers are inserted after all courses and only inside this branch, so teachers
                // must not be null when courses has items, because a foreach over null throws.
                foreach (var item in teachers)
                {
                    sqlList.Add(Teacher.insertsql);
                    paralist.Add(Teacher.GetModelPara(item));
                }
            }
            // The result of saving the whole batch, deletes and inserts together, is whatever
            // ExeMulitSqlWithTrans returns.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqlList, paralist);
        }
        /// <summary>
        /// 保存课程类别 同时添加课程和老师
        /// </summary>
        /// <param name="customerToken">数据库连接固定参数</param>
        /// <param name="courses">课程</param>
        /// <param name="teacherList">老师</param>
        public bool UpdateTran(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Course courses, List<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher> teacherList)
        {
            // The course update comes first, then one Teacher.updatesql per teacher. Update
            // statements only change rows that already exist, so teachers not yet stored are not
            // created by this call.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> paralist = new List<SqlParameter[]>();

            sqlList.Add(updatesql);
            paralist.Add(GetModelPara(courses));

            // teacherList must not be null, because it is enumerated here; an empty list leaves
            // the course update as the only statement.
            foreach (var item in teacherList)
            {

                sqlList.Add(Teacher.updatesql);
                paralist.Add(Teacher.GetModelPara(item));
            }


            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqlList, paralist);
        }
        /// <summary>
        /// 根据教师类型集合
        /// </summary>
        /// <param name="customerToken">数据库固定编码</param>
        /// <param name="userName">教师用户名</param>
        /// <param name="year">年度</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns></returns>
        public DataTable GetTeacherTypeList(string customerToken, string userName,int year, PageInfo pageInfo)
        {
            var strSql = new StringBuilder();
            List<SqlParameter> sp = new List<SqlParameter>();
            // Inner teachers are joined to their level type and then to a cost type, each join
            // keeping only rows whose delete flags are 0. Because the WHERE clause also tests
            // costtype.Mulit, rows with no matching cost type are dropped, so only teachers that
            // resolve to a single-use cost type come back.
            strSql.Append(@" select costtype.TypeID,costtype.TypeName,leveTypes.* from tdTraMS_Teacher_Inner Inners 
                 left join tdTraMS_Teacher_LevelType leveTypes  on Inners.LevelTypeId = leveTypes.LevelTypeId and Inners.DelSign = 0 and leveTypes.DelSign = 0  
                left join tdTraMS_Common_CostType costtype  on costtype.TypeID = leveTypes.TypeId and costtype.del_sign = 0 and costtype.Mulit = 0  
                where 1 = 1 and costtype.Mulit=0 ");


            // A null, empty or whitespace user name adds no filter, and then teachers of every
            // user are returned.
            if (!string.IsNullOrWhiteSpace(userName))
            {
                strSql.Append(" and Inners.Username=@userName ");
                SqlParameter spuserName = new SqlParameter("@userName", SqlDbType.VarChar, 32) { SqlValue = userName };
                sp.Add(spuserName);
            }
            // A year of 0 means no year filter; any other value must equal Inners.YearInfo.
            if (year!=0)
            {
                strSql.Append(" and Inners.YearInfo=@year ");
                SqlParameter spYear = new SqlParameter("@year", SqlDbType.Int, 4) { SqlValue = year };
                sp.Add(spYear);
            }
            var spAry = sp.ToArray();
            // DoPageInfo receives the builder and the parameters and returns the SQL text that is
            // run with those same parameters.
            var strPageSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spAry, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strPageSql,spAry);
        }
        /// <summary>
        /// 根据外部教师id返回数据列表
        /// </summary>
        /// <param name="customerToken">用于数据库操作类</param>
        /// <param name="teacherId">外部教师id</param>
        /// <param name="pageInfo">分页参数</param>
        public DataTable GetExternalTeacherList(string customerToken, Guid teacherId,
            PageInfo pageInfo)
        {
            var strSql = new StringBuilder();
            var sp = new List<SqlParameter>();
            // Each external-teacher usage row is paired with that teacher's class-hour standard. A
            // usage row with no matching external teacher still appears, with a null
            // ClassHourStandard.
            strSql.Append(
                @" select tec.Id,ext.ClassHourStandard from tdTraMS_PlanCost_ExTeacherUse tec
left join tdTraMS_Teacher_Extemal ext on  tec.TeacherId = ext.ExTeacherID
where 1 = 1 ");


            // Guid.Empty means no teacher filter, so every usage row is returned, subject to
            // paging.
            if (teacherId != Guid.Empty)
            {
                strSql.Append(" and tec.TeacherId=@teacherId ");
                var spuserName = new SqlParameter("@teacherId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = teacherId };
                sp.Add(spuserName);
            }

            var spAry = sp.ToArray();
            // Paging is applied in the same way as in Search and GetTeacherTypeList, and the
            // parameter array is shared by both calls.
            var strPageSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spAry,
                pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strPageSql, spAry);
        }
        #endregion  ExtensionMethod
    }
}
