/*
 * Reads and writes student rows of one implementation in tdTraMS_Implement_Student, on the
 * database chosen per call by customerToken. The batch saves also write exam and exam-score rows.
 * SQL text and parameter builders at the top are shared: insertsql and updatesql pair with
 * GetModelPara, and updateresultsql pairs with GetUpdateResultModelPara. The ExamScore and Exam
 * builders are reused the same way. Multi-step writes fill two parallel lists, one SQL string and
 * one parameter array per step, and pass both to SqlHelper_Extend.ExeMulitSqlWithTrans in a single
 * call. Queries build a WHERE clause from optional filters, and the paged ones run the text
 * returned by SqlHelper_Extend.DoPageInfo.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using System.Linq;
using StudentModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Student;
using ExamModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam;
using ExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{
    /// <summary>
    /// 实施-学员
    /// </summary>
    public class Student : IStudent
    {
        #region Sql Command

        /// <summary>
        /// The column list and the VALUES list follow the same order, and each placeholder matches
        /// a name produced by GetModelPara. Add, SaveList, ImportStudent and SaveAllData all reuse
        /// this text, so a new column must be added here and in GetModelPara together.
        /// </summary>
        public static readonly string insertsql = $@"insert into [tdTraMS_Implement_Student]([StudentId],[ImpId],[PeriodId],[Username],[CompanyId],[Job],[IsAssess],[Result],[CountClassHour],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@StudentId,@ImpId,@PeriodId,@Username,@CompanyId,@Job,@IsAssess,@Result,@CountClassHour,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// Overwrites every column except StudentId, which is only the match key. The model must
        /// therefore carry every current value, including Creator and CreateTime, or those columns
        /// take whatever the model holds.
        /// </summary>
        public static readonly string updatesql = $@"update [tdTraMS_Implement_Student] set [ImpId]=@ImpId,[PeriodId]=@PeriodId,[Username]=@Username,[CompanyId]=@CompanyId,[Job]=@Job,[Result]=@Result,[CountClassHour]=@CountClassHour,[IsAssess]=@IsAssess,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [StudentId]=@StudentId";

        /// <summary>
        /// Changes only Result and CountClassHour, and matches a row on all three keys together. A
        /// row whose ImpId or PeriodID differs from the model is left untouched even when StudentID
        /// matches.
        /// </summary>
        public static readonly string updateresultsql = $@"update [tdTraMS_Implement_Student] set [Result]=@Result,[CountClassHour]=@CountClassHour where [ImpId]= @ImpId AND [PeriodID]=@PeriodID AND [StudentID]=@StudentID";
        #endregion

        #region 参数赋值

        /// <summary>
        /// 修改学员成绩和课时
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetUpdateResultModelPara(StudentModel model)
        {
            // Values are assigned by position below, so indexes 0 to 4 must follow the order of
            // this initializer; moving an entry means moving its assignment too.
            SqlParameter[] SqlParameter = new SqlParameter[]{
					new SqlParameter("@StudentID", SqlDbType.UniqueIdentifier, 16),
					new SqlParameter("@PeriodID", SqlDbType.UniqueIdentifier, 16),
					new SqlParameter("@Result", SqlDbType.Int, 4),
					new SqlParameter("@CountClassHour", SqlDbType.Decimal, 5),
					new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier, 16)};
            SqlParameter[0].Value = model.StudentId;
            SqlParameter[1].Value = model.PeriodId;
            SqlParameter[2].Value = model.Result;
            SqlParameter[3].Value = model.CountClassHour;
            SqlParameter[4].Value = model.ImpId;
            return SqlParameter;
        }
        /// <summary>
        /// Builds a new array on every call, holding all fifteen names used by insertsql and
        /// updatesql, so one result serves either statement. A fresh array per row matters in the
        /// batch methods, because one SqlParameter instance can belong to only one parameter
        /// collection at a time. Remark and UpdateUser fall back to DBNull when null. UpdateTime is
        /// boxed first so that a null also becomes DBNull. Other values are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(StudentModel model)
        {
            SqlParameter[] SqlParameter = new SqlParameter[]
            {
                new SqlParameter("@StudentId",       SqlDbType.UniqueIdentifier){ SqlValue=model.StudentId},
new SqlParameter("@ImpId",       SqlDbType.UniqueIdentifier){ SqlValue=model.ImpId},
new SqlParameter("@PeriodId",       SqlDbType.UniqueIdentifier){ SqlValue=model.PeriodId},
new SqlParameter("@Username",       SqlDbType.VarChar){ SqlValue=model.Username},
new SqlParameter("@CompanyId",       SqlDbType.VarChar){ SqlValue=model.CompanyId},
new SqlParameter("@Job",       SqlDbType.VarChar){ SqlValue=model.Job},
new SqlParameter("@Result",       SqlDbType.Int){ SqlValue=model.Result},
new SqlParameter("@CountClassHour",       SqlDbType.Decimal){ SqlValue=model.CountClassHour},
new SqlParameter("@IsAssess",       SqlDbType.Int){ SqlValue=model.IsAssess},
new SqlParameter("@Remark",       SqlDbType.VarChar){ SqlValue=model.Remark??(object)DBNull.Value},
new SqlParameter("@DeleteSign",       SqlDbType.Int){ SqlValue=model.DeleteSign},
new SqlParameter("@Creator",       SqlDbType.VarChar){ SqlValue=model.Creator},
new SqlParameter("@CreateTime",       SqlDbType.DateTime){ SqlValue=model.CreateTime},
new SqlParameter("@UpdateUser",       SqlDbType.VarChar){ SqlValue=model.UpdateUser??(object)DBNull.Value},
new SqlParameter("@UpdateTime",       SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
            };
            return SqlParameter;
        }
        #endregion

        #region IDAL  

        /// <summary>
        /// 新增
        /// </summary>
        /// <returns></returns>
        public bool Add(string customerToken,StudentModel model)
        {
            // The row count from ExecuteNonQuery decides the result: true when at least one row
            // was inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(string customerToken, StudentModel model)
        {
            // Returns false when no row has the model's StudentId, since zero rows are affected;
            // nothing is inserted in that case.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="StudentId"></param>
        /// <returns></returns>
        public bool Delete(string customerToken, Guid StudentId)
        {
            StringBuilder strSql = new StringBuilder();
            // Removes every row carrying this StudentId, whatever its ImpId or PeriodId. DeleteALL
            // instead narrows by period and also removes scores.
            strSql.Append("DELETE FROM [tdTraMS_Implement_Student] ");
            strSql.Append(" WHERE  [StudentId]=@StudentId ");
            SqlParameter[] parameters = {
					new SqlParameter("@StudentId", SqlDbType.UniqueIdentifier){ SqlValue=StudentId}			};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 查询分页
        /// </summary>
        /// <returns></returns>
        public List<T> Search<T>(string customerToken, Guid? StudentId, Guid? ImpId, Guid? PeriodId, string Username, string CompanyId, string Job, int? Result, decimal? CountClassHour, int? IsAssess, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : StudentModel, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> pList = new List<SqlParameter>();
            // "WHERE 1=1" lets each filter below start with " AND ", whether or not an earlier
            // filter was added.
            strSql.Append("SELECT * FROM [tdTraMS_Implement_Student] WHERE 1=1 ");
            // A null filter is skipped entirely. Each non-null filter adds one clause and one
            // parameter with the same name.
            if (StudentId != null)
            {
                strSql.Append(" AND [StudentId] = @StudentId ");
                SqlParameter para = new SqlParameter("@StudentId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = StudentId.Value };
                pList.Add(para);
            }
            if (ImpId != null)
            {
                strSql.Append(" AND [ImpId] = @ImpId ");
                SqlParameter para = new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = ImpId.Value };
                pList.Add(para);
            }
            if (PeriodId != null)
            {
                strSql.Append(" AND [PeriodId] = @PeriodId ");
                SqlParameter para = new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = PeriodId.Value };
                pList.Add(para);
            }
            // Text filters use LIKE with the value unchanged, so the caller supplies any
            // wildcards. For example, "ab%" matches values starting with "ab", while "ab" matches
            // only "ab". An empty string is not null, so it still adds a clause, and that clause
            // matches only empty values.
            if (Username != null)
            {
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter para = new SqlParameter("@Username", SqlDbType.VarChar, 32)
                { SqlValue = Username };
                pList.Add(para);
            }
            if (CompanyId != null)
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter para = new SqlParameter("@CompanyId", SqlDbType.VarChar, 128)
                { SqlValue = CompanyId };
                pList.Add(para);
            }
            if (Job != null)
            {
                strSql.Append(" AND [Job] like @Job ");
                SqlParameter para = new SqlParameter("@Job", SqlDbType.VarChar, 32)
                { SqlValue = Job };
                pList.Add(para);
            }
            if (Result != null)
            {
                strSql.Append(" AND [Result] = @Result ");
                SqlParameter para = new SqlParameter("@Result", SqlDbType.Int, 4)
                { SqlValue = Result.Value };
                pList.Add(para);
            }
            if (CountClassHour != null)
            {
                strSql.Append(" AND [CountClassHour] = @CountClassHour ");
                SqlParameter para = new SqlParameter("@CountClassHour", SqlDbType.Decimal, 5)
                { SqlValue = CountClassHour.Value };
                pList.Add(para);
            }
            if (IsAssess != null)
            {
                strSql.Append(" AND [IsAssess] = @IsAssess ");
                SqlParameter para = new SqlParameter("@IsAssess", SqlDbType.Int, 4)
                { SqlValue = IsAssess.Value };
                pList.Add(para);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter para = new SqlParameter("@Remark", SqlDbType.VarChar, 256)
                { SqlValue = Remark };
                pList.Add(para);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter para = new SqlParameter("@DeleteSign", SqlDbType.Int, 4)
                { SqlValue = DeleteSign.Value };
                pList.Add(para);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32)
                { SqlValue = Creator };
                pList.Add(para);
            }
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter para = new SqlParameter("@CreateTime", SqlDbType.DateTime)
                { SqlValue = CreateTime.Value };
                pList.Add(para);
            }
            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter para = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32)
                { SqlValue = UpdateUser };
                pList.Add(para);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime)
                { SqlValue = UpdateTime.Value };
                pList.Add(para);
            }
            SqlParameter[] parameters = pList.ToArray();
            // The text returned by DoPageInfo is what runs, not strSql itself, and it runs with
            // the same parameter array.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters);
            // Rows become T through the model's DataTableToList, so T's properties must fit the
            // table's columns.
            return StudentModel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 保存学员名单
        /// </summary>
        /// <returns></returns>
        public bool SaveList(string customerToken, Guid ImpId, List<StudentModel> data)
        {
            // sqls and sqlParameters are parallel lists: entry i of one belongs to entry i of the
            // other. Every Add to one list needs a matching Add to the other.
            List<string> sqls = new List<string>();
            List<SqlParameter[]> sqlParameters = new List<SqlParameter[]>();
            // The delete and the inserts go to the helper together, delete first, so the new list
            // replaces the old one for this ImpId.
            var delsql = "DELETE FROM [tdTraMS_Implement_Student] WHERE  [ImpId]=@ImpId";

            //避免产生脏数据，本方法会先删除该Imp下的所有数据
            sqls.Add(delsql);
            sqlParameters.Add(
                new SqlParameter[] {
                    new SqlParameter("@ImpId",ImpId)
                }
                );
            // data must not be null. An empty list leaves only the delete, which clears every
            // student of this ImpId.
            foreach (StudentModel face in data)
            {
                sqls.Add(insertsql);
                sqlParameters.Add(GetModelPara(face));
            }
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, sqlParameters);
        }

        /// <summary>
        /// Lists periods with AssessSwitch 1 that pass the subquery's conditions, joined to the
        /// implementation info for PMID and to students with the same ImpId and PeriodId. Because
        /// both joins are left joins, a period without students still yields one row with null
        /// Username and IsAssess. A username or isAssess filter drops such rows, since a null never
        /// satisfies those conditions.
        /// </summary>
        public List<(Guid ImpId, Guid PeriodId, Guid SatifyTableId, int PeriodNum, Guid PMID, string Username,bool IsAssess)> GetSatisfactionList(string customerToken,string username,Guid? impId,bool? isAssess,PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> pList = new List<SqlParameter>();
            strSql.Append(@"
select p.*,s.Username,s.IsAssess,info.PMID from 
(
select PeriodId,PeriodNum,ImpId,SatifyTableId from tdTraMS_Implement_Period 
where AssessSwitch =1 and SatifyTableId!='00000000-0000-0000-0000-000000000000'
) p left join tdTraMS_Implement_Info info  on p.ImpId =info.ImpId
left join tdTraMS_Implement_Student s on p.ImpId=s.ImpId and p.PeriodId = s.PeriodId
WHERE 1=1 
");
            // Unlike Search, an empty username here counts as no filter. A non-empty value goes to
            // LIKE unchanged.
            if (!string.IsNullOrEmpty(username))
            {
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter para = new SqlParameter("@Username", SqlDbType.VarChar, 32)
                { SqlValue = username };
                pList.Add(para);
            }
            if (impId != null)
            {
                strSql.Append(" AND p.[ImpId] = @ImpId ");
                SqlParameter para = new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier, 16)
                { SqlValue = impId.Value };
                pList.Add(para);
            }
            if (isAssess != null)
            {
                // true is sent as 1 and false as 0, matching the integer column.
                strSql.Append(" AND s.[IsAssess] = @IsAssess ");
                SqlParameter para = new SqlParameter("@IsAssess", SqlDbType.Int, 16)
                { SqlValue = isAssess == true ? 1 : 0 };
                pList.Add(para);
            }
            SqlParameter[] parameters = pList.ToArray();
            // DoPageInfo is called even when its result goes unused below.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            // The query is skipped only when pageInfo is supplied with PageSize zero or less. For
            // example, PageSize 0 returns null rather than an empty list, so callers must check
            // for null.
            if(pageInfo==null || pageInfo.PageSize > 0)
            {
                var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters);
                // A PMID missing from the info join becomes Guid.Empty. IsAssess counts as true
                // only when it equals 1, so the null from a period without students reads as
                // false; Username is null for those same rows.
                return dt.AsEnumerable().Select(a => (a.Field<Guid>("ImpId"),
                a.Field<Guid>("PeriodId"), a.Field<Guid>("SatifyTableId"),
                a.Field<int>("PeriodNum"), a.Field<Guid?>("PMID") ?? Guid.Empty, a.Field<string>("Username"), a.Field<int?>("IsAssess") == 1)).ToList();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 批量修改
        /// </summary>
        /// <returns></returns>
        public bool ImportStudent(string customerToken,IEnumerable<StudentModel> addstudent,IEnumerable<StudentModel> updatestudent,IEnumerable<ExamScoreModel> addexamscore,IEnumerable<ExamScoreModel> updateexamscore)
        {
            // Steps are queued in a fixed order: new students, then result updates, then new exam
            // scores, then score updates. Each null group is skipped, and all queued steps reach
            // the helper in one call.
            List<string> sqls = new List<string>();
            List<SqlParameter[]> sqlParameters = new List<SqlParameter[]>();
            if (addstudent != null) { 
                foreach (StudentModel face in addstudent)
                {
                    sqls.Add(insertsql);
                    sqlParameters.Add(GetModelPara(face));
                } 
            }
            // Updated students change only Result and CountClassHour, located by ImpId, PeriodId
            // and StudentId; other fields of these models are not written.
            if (updatestudent != null)
            {
                foreach (StudentModel face in updatestudent)
                {
                    sqls.Add(updateresultsql);
                    sqlParameters.Add(GetUpdateResultModelPara(face));
                }
            }
            if (addexamscore != null)
            {
                foreach (ExamScoreModel face in addexamscore)
                {
                    // Statements and parameter builders for exam scores come from the ExamScore
                    // class, so each statement stays paired with its own builder.
                    sqls.Add(ExamScore.insertsql);
                    sqlParameters.Add(ExamScore.GetModelPara(face));
                }
            }
            if (updateexamscore != null)
            {
                foreach (ExamScoreModel face in updateexamscore)
                {
                    sqls.Add(ExamScore.updatescoresql);
                    sqlParameters.Add(ExamScore.GetUpdateScoreModelPara(face));
                }
            }
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, sqlParameters);
        }
        /// <summary>
        /// 保存前端提交新的考试、成绩、学员列表
        /// periodid为空时只做本次实施的考试、成绩、学员表的全量替换 
        /// periodid不为空时是删除某次期次对应的考试、成绩、学员表并替换为前端传入的值
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="impId"></param>
        /// <param name="students"></param>
        /// <param name="exams"></param>
        /// <param name="examScores"></param>
        /// <param name="period"></param>
        /// <returns></returns>
        public bool SaveAllData(string customerToken, Guid impId, List<StudentModel> students, List<ExamModel> exams, List<ExamScoreModel> examScores,Guid? period)
        {
            List<string> sqls = new List<string>();
            List<SqlParameter[]> sqlParameters = new List<SqlParameter[]>();

            //periodid为空时只做本次实施的考试、成绩、学员表的全量替换
            //periodid不为空时是删除某次期次对应的考试、成绩、学员表并替换为前端传入的值
            string whereSqlPart = period.HasValue ? " AND PeriodId=@PeriodId " : " ";
            // whereSqlPart is blank when no period is given. The first statement then reads
            // "DELETE FROM [tdTraMS_Implement_ExamScore] WHERE [ImpId]=@ImpId   ;" and clears the
            // whole implementation. With a period it gains " AND PeriodId=@PeriodId " and clears
            // only that period.
            var del_examscoresql = "DELETE FROM [tdTraMS_Implement_ExamScore] WHERE [ImpId]=@ImpId " + whereSqlPart + " ;";
            var del_studentsql = "DELETE FROM [tdTraMS_Implement_Student] WHERE [ImpId]=@ImpId " + whereSqlPart + " ;";
            var del_examsql = "DELETE FROM [tdTraMS_Implement_Exam] WHERE [ImpId]=@ImpId " + whereSqlPart + " ;";
            // The three deletes travel as one command in the order scores, exams, students,
            // sharing one parameter array. @PeriodId is always supplied but referenced only when a
            // period is given.
            sqls.Add($" {del_examscoresql} ; {del_examsql} ; {del_studentsql} ;");
            sqlParameters.Add(
                new SqlParameter[] {
                    new SqlParameter("@ImpId",impId),
                    new SqlParameter("@PeriodId",period),
                }
                );
            // exams must not be null. Exams are inserted even when students is empty.
            foreach (ExamModel face in exams)
            {
                sqls.Add(Exam.insertsql);
                sqlParameters.Add(Exam.GetModelPara(face));
            }
            // When students is null or empty, examScores is ignored, so the cleared scope ends
            // with no students and no scores. Otherwise examScores must not be null.
            if (students != null && students.Count > 0)
            {
                foreach (StudentModel face in students)
                {
                    sqls.Add(insertsql);
                    sqlParameters.Add(GetModelPara(face));
                }
                foreach (ExamScoreModel face in examScores)
                {
                    sqls.Add(ExamScore.insertsql);
                    sqlParameters.Add(ExamScore.GetModelPara(face));
                }
            }
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, sqlParameters);
        }


        /// <summary>
        /// 只删除指定期次学员（连带删除学员的成绩）
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="StudentID"></param>
        /// <param name="PeriodID"></param>
        /// <returns></returns>
        public bool DeleteALL(string customerToken, Guid StudentID, Guid PeriodID)
        {
            // Both statements match the same PeriodID and StudentID pair, scores first. They run
            // through the helper's own overload, which takes an array of plain SQL strings without
            // parameters.
            var sqls = new string[]
            {
                $" DELETE FROM [tdTraMS_Implement_ExamScore] WHERE [PeriodID]='{PeriodID}' AND [StudentID]='{StudentID}' ",
                $" DELETE FROM [tdTraMS_Implement_Student] WHERE [PeriodID]='{PeriodID}' AND [StudentID]='{StudentID}' ",
            };
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqls);
        }

        /// <summary>
        /// 项目参训学员总数
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="impIds"></param>
        /// <returns></returns>
        public int GetTotalUserCount(string customerToken, List<Guid> impIds)
        {
            // An empty list returns 0 without querying, because "in ()" is not valid SQL. impIds
            // must not be null, since Count is read first.
            if (impIds.Count == 0)
            {
                return 0;
            }
            // Two ids produce "in ('id1','id2')". count(Username) counts each undeleted row with a
            // non-null Username, so a user enrolled in two implementations counts twice.
            string sqlStr = @" select count(Username) from tdTraMS_Implement_Student where DeleteSign = 0 and ImpId in ('" + string.Join("','", impIds) + @"')";
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sqlStr);
        }

        /// <summary>
        /// 获取项目实施学员
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="userNames"></param>
        /// <returns></returns>
        public DataTable GetStudentByUsername(string customerToken, List<string> userNames)
        {
            List<SqlParameter> pList = new List<SqlParameter>();
            // For ["a","b"] the IN list becomes "@Username0,@Username1", with one parameter each.
            // An empty list becomes "''", so only rows with an empty Username can match. A null
            // list throws ArgumentNullException.
            string inPart = BuildInParameters(userNames, "@Username", pList);
            string sqlStr = @" select * from tdTraMS_Implement_Student where DeleteSign=0 and  Username in (" + inPart + ")";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlStr, pList.ToArray());
        }

        /// <summary>
        /// 获取项目主责学员
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="userNames"></param>
        /// <returns></returns>
        public DataTable GetTrainImpUsername(string customerToken, List<string> userNames)
        {
            List<SqlParameter> pList = new List<SqlParameter>();
            // The given strings are compared with the StudentId column of tdTraMS_TrainImpStudent,
            // and that table is filtered by DelSign rather than DeleteSign.
            string inPart = BuildInParameters(userNames, "@StudentId", pList);
            string sqlStr = @" select * from tdTraMS_TrainImpStudent where DelSign=0 and  StudentId in (" + inPart + ")";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlStr, pList.ToArray());
        }

        #endregion

        /// <summary>
        /// Appends one VarChar parameter per value to the caller's pList and returns their names
        /// joined by commas, for use inside an IN clause; the caller must then pass that same pList
        /// to the query. Names are the prefix plus the index, so a prefix must be unique within one
        /// command. Null elements are sent as empty strings. Returning "''" for an empty list keeps
        /// "in (...)" valid SQL.
        /// </summary>
        private static string BuildInParameters(List<string> values, string prefix, List<SqlParameter> pList)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }
            List<string> names = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                string name = prefix + i;
                names.Add(name);
                pList.Add(new SqlParameter(name, SqlDbType.VarChar) { SqlValue = values[i] ?? string.Empty });
            }
            return names.Count > 0 ? string.Join(",", names) : "''";
        }
    }

}
