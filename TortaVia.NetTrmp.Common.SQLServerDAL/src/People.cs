/*
 * Reads and writes rows of the People table in SQL Server, plus lookups that join Company, photo,
 * position and permission tables. Each method builds a SQL string and fills SqlParameter objects,
 * then hands both to SqlHelper, which runs the command and returns a row count, a flag, a scalar
 * or a DataTable. Insert and update share one parameter builder, so the two cached statements and
 * that builder must use the same parameter names. Company IDs are matched either exactly or with
 * the pattern "ID:%", so a company's own people and those whose company ID extends it after a
 * colon are found together. Search methods that take a PageInfo let SqlHelper rewrite the finished
 * query before it runs.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.IDAL;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.DBUtility;

namespace TortaVia.NetTrmp.Common.SQLServerDAL
{

    /// <summary>
    /// Implements IPeople and holds no instance state, so each call builds its own SQL text and
    /// parameters.
    /// </summary>
    public class People : IPeople
    {
        public People()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string Username)
        {
            // Counts rows with this exact Username and leaves the true/false decision to
            // SqlHelper.Exists. The parameter is VarChar 20, the same declaration GetSqlParameters
            // uses for Username.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from People");
            strSql.Append(" where Username=@Username ");
            SqlParameter[] parameters = {
					new SqlParameter("@Username", SqlDbType.VarChar,20)			};
            parameters[0].Value = Username;

            return SqlHelper.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Checks whether a person already holds this work number. When userId is given, that
        /// person's own row is left out, so saving an existing person with an unchanged WorkNo is
        /// not counted as a clash. When userId is blank, every row is checked.
        /// </summary>
        public bool ExistsWorkNo(string userId, string workNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from People");
            strSql.Append(" where WorkNo=@WorkNo ");
            if (!string.IsNullOrWhiteSpace(userId))
            {
                strSql.Append(" and [Username]!=@Username");
            }
            SqlParameter[] parameters = {
                new SqlParameter("@Username", SqlDbType.VarChar,20),
                new SqlParameter("@WorkNo", SqlDbType.VarChar,32)
            };
            // Both parameters are always sent, even when the Username clause was not appended. A
            // declared parameter that the text does not reference does not change the result.
            parameters[0].Value = userId;
            parameters[1].Value = workNo;

            return SqlHelper.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Follows the same pattern as ExistsWorkNo, applied to IDCard: the named user's own row is
        /// excluded only when userId is non-blank.
        /// </summary>
        public bool ExistsIDCard(string userId, string idCard)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from People");
            strSql.Append(" where IDCard=@IDCard ");
            if (!string.IsNullOrWhiteSpace(userId))
            {
                strSql.Append(" and [Username]!=@Username");
            }
            SqlParameter[] parameters = {
                new SqlParameter("@Username", SqlDbType.VarChar,20),
                new SqlParameter("@IDCard", SqlDbType.VarChar,32)
            };
            parameters[0].Value = userId;
            parameters[1].Value = idCard;

            return SqlHelper.Exists(strSql.ToString(), parameters);
        }



        /// <summary>
        /// Built once by the static initializer and reused by every Add. The builder reads no other
        /// static field, so initializer order does not affect it.
        /// </summary>
        public static readonly string InsertSql = GetInsertSQL();
        /// <summary>
        /// 增加一条数据
        /// </summary>
        private static string GetInsertSQL()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into People(");
            // Lists all 29 columns. The values clause below must keep the same order, but
            // GetSqlParameters binds by name, so its array order does not have to match.
            strSql.Append("Username,Name,Password,IDCard,Audited,Company,WorkNo,WorkType,Department,Job,Email,Telephone,Degree,sex,JoinTime,BornTime,RegTime,Info,Nation,TrainManageType,TrainSkillType,JobRank,PositionRank,PositionLevel,PositionSequence,SubGroup,CompanyAttribute,LaborCategory,Photo)");
            strSql.Append(" values (");
            strSql.Append("@Username,@Name,@Password,@IDCard,@Audited,@Company,@WorkNo,@WorkType,@Department,@Job,@Email,@Telephone,@Degree,@sex,@JoinTime,@BornTime,@RegTime,@Info,@Nation,@TrainManageType,@TrainSkillType,@JobRank,@PositionRank,@PositionLevel,@PositionSequence,@SubGroup,@CompanyAttribute,@LaborCategory,@Photo)");
            return strSql.ToString();
        }

        /// <summary>
        /// Cached in the same way as InsertSql and used by every Update.
        /// </summary>
        public static readonly string UpdateSql = GetUpdateSql();
        /// <summary>
        /// 更新一条数据
        /// </summary>
        private static string GetUpdateSql()
        {
            StringBuilder strSql = new StringBuilder();
            // Username appears only in the where clause, so it is the key and cannot be changed
            // through Update. Every other column is overwritten, so a field the builder maps to
            // DBNull becomes NULL in the stored row.
            strSql.Append("update People set ");
            strSql.Append("Name=@Name,");
            strSql.Append("Password=@Password,");
            strSql.Append("IDCard=@IDCard,");
            strSql.Append("Audited=@Audited,");
            strSql.Append("Company=@Company,");
            strSql.Append("WorkNo=@WorkNo,");
            strSql.Append("WorkType=@WorkType,");
            strSql.Append("Department=@Department,");
            strSql.Append("Job=@Job,");
            strSql.Append("Email=@Email,");
            strSql.Append("Telephone=@Telephone,");
            strSql.Append("Degree=@Degree,");
            strSql.Append("sex=@sex,");
            strSql.Append("JoinTime=@JoinTime,");
            strSql.Append("BornTime=@BornTime,");
            strSql.Append("RegTime=@RegTime,");
            strSql.Append("Info=@Info,");
            strSql.Append("Nation=@Nation,");
            strSql.Append("TrainManageType=@TrainManageType,");
            strSql.Append("TrainSkillType=@TrainSkillType,");
            strSql.Append("JobRank=@JobRank,");
            strSql.Append("PositionRank=@PositionRank,");
            strSql.Append("PositionLevel=@PositionLevel,");
            strSql.Append("PositionSequence=@PositionSequence,");
            strSql.Append("SubGroup=@SubGroup,");
            strSql.Append("CompanyAttribute=@CompanyAttribute,");
            strSql.Append("LaborCategory=@LaborCategory,");
            strSql.Append("Photo = @Photo");
            strSql.Append(" where Username=@Username ");
            return strSql.ToString();
        }

        public static SqlParameter[] GetSqlParameters(TortaVia.NetTrmp.Common.Model.People model)
        {
            SqlParameter[] parameters = {
					new SqlParameter("@Username", SqlDbType.VarChar,20),
					new SqlParameter("@Name", SqlDbType.NVarChar,16),
					new SqlParameter("@Password", SqlDbType.VarChar,16),
					new SqlParameter("@IDCard", SqlDbType.VarChar,32),
					new SqlParameter("@Audited", SqlDbType.Char,1),
					new SqlParameter("@Company", SqlDbType.VarChar,128),
					new SqlParameter("@WorkNo", SqlDbType.VarChar,32),
					new SqlParameter("@WorkType", SqlDbType.NVarChar,32),
					new SqlParameter("@Department", SqlDbType.NVarChar,64),
					new SqlParameter("@Job", SqlDbType.NVarChar,32),
					new SqlParameter("@Email", SqlDbType.VarChar,64),
					new SqlParameter("@Telephone", SqlDbType.VarChar,32),
					new SqlParameter("@Degree", SqlDbType.NVarChar,8),
					new SqlParameter("@sex", SqlDbType.NVarChar,2),
					new SqlParameter("@JoinTime", SqlDbType.DateTime),
					new SqlParameter("@BornTime", SqlDbType.DateTime),
					new SqlParameter("@RegTime", SqlDbType.DateTime),
					new SqlParameter("@Info", SqlDbType.NVarChar,512),
					new SqlParameter("@Nation", SqlDbType.NVarChar,16),
					new SqlParameter("@TrainManageType", SqlDbType.Int,4),
					new SqlParameter("@TrainSkillType", SqlDbType.Int,4),
					new SqlParameter("@JobRank", SqlDbType.NVarChar,32),
					new SqlParameter("@PositionRank", SqlDbType.NVarChar,32),
					new SqlParameter("@PositionLevel", SqlDbType.NVarChar,32),
					new SqlParameter("@PositionSequence", SqlDbType.NVarChar,32),
					new SqlParameter("@SubGroup", SqlDbType.NVarChar,32),
					new SqlParameter("@CompanyAttribute", SqlDbType.Int,4),
					new SqlParameter("@LaborCategory", SqlDbType.Int,4),
                    new SqlParameter("@Photo", SqlDbType.UniqueIdentifier)};
            // Username, Name, Password, Audited and Company are copied as they are, without the
            // null-to-DBNull step that the later columns get.
            parameters[0].Value = model.Username;
            parameters[1].Value = model.Name;
            parameters[2].Value = model.Password;
            // The ID card column is filled from RealIDCard. A null becomes DBNull.Value, which is
            // how ADO.NET sends SQL NULL.
            if (model.RealIDCard == null)
                parameters[3].Value = DBNull.Value;
            else
                parameters[3].Value = model.RealIDCard;
            parameters[4].Value = model.Audited;
            parameters[5].Value = model.Company;
            if (model.WorkNo == null)
                parameters[6].Value = DBNull.Value;
            else
                parameters[6].Value = model.WorkNo;
            if (model.WorkType == null)
                parameters[7].Value = DBNull.Value;
            else
                parameters[7].Value = model.WorkType;
            if (model.Department == null)
                parameters[8].Value = DBNull.Value;
            else
                parameters[8].Value = model.Department;
            if (model.Job == null)
                parameters[9].Value = DBNull.Value;
            else
                parameters[9].Value = model.Job;
            if (model.Email == null)
                parameters[10].Value = DBNull.Value;
            else
                parameters[10].Value = model.Email;
            // Telephone is likewise filled from RealTelephone rather than from a property named
            // Telephone.
            if (model.RealTelephone == null)
                parameters[11].Value = DBNull.Value;
            else
                parameters[11].Value = model.RealTelephone;
            if (model.Degree == null)
                parameters[12].Value = DBNull.Value;
            else
                parameters[12].Value = model.Degree;
            if (model.sex == null)
                parameters[13].Value = DBNull.Value;
            else
                parameters[13].Value = model.sex;
            // The three date fields follow the same rule: null gives DBNull, and a set value is
            // passed through unchanged.
            if (model.JoinTime == null)
            {
                parameters[14].Value = DBNull.Value;
            }
            else
            {
                parameters[14].Value = model.JoinTime;
            }
            if (model.BornTime == null)
            {
                parameters[15].Value = DBNull.Value;
            }
            else
            {
                parameters[15].Value = model.BornTime;
            }
            if (model.RegTime == null)
            {
                parameters[16].Value = DBNull.Value;
            }
            else
            {
                parameters[16].Value = model.RegTime;
            }
            if (model.Info == null)
                parameters[17].Value = DBNull.Value;
            else
                parameters[17].Value = model.Info;
            if (model.Nation == null)
                parameters[18].Value = DBNull.Value;
            else
                parameters[18].Value = model.Nation;
            // The integer codes TrainManageType and TrainSkillType, and later CompanyAttribute and
            // LaborCategory, use the same rule, so a null model value stores NULL rather than
            // zero.
            if (model.TrainManageType == null)
                parameters[19].Value = DBNull.Value;
            else
                parameters[19].Value = model.TrainManageType;
            if (model.TrainSkillType == null)
                parameters[20].Value = DBNull.Value;
            else
                parameters[20].Value = model.TrainSkillType;
            if (model.JobRank == null)
                parameters[21].Value = DBNull.Value;
            else
                parameters[21].Value = model.JobRank;
            if (model.PositionRank == null)
                parameters[22].Value = DBNull.Value;
            else
                parameters[22].Value = model.PositionRank;
            if (model.PositionLevel == null)
                parameters[23].Value = DBNull.Value;
            else
                parameters[23].Value = model.PositionLevel;
            if (model.PositionSequence == null)
                parameters[24].Value = DBNull.Value;
            else
                parameters[24].Value = model.PositionSequence;
            if (model.SubGroup == null)
                parameters[25].Value = DBNull.Value;
            else
                parameters[25].Value = model.SubGroup;
            if (model.CompanyAttribute == null)
                parameters[26].Value = DBNull.Value;
            else
                parameters[26].Value = model.CompanyAttribute;
            if (model.LaborCategory == null)
                parameters[27].Value = DBNull.Value;
            else
                parameters[27].Value = model.LaborCategory;
            // Photo is sent as a uniqueidentifier, and a null model value stores NULL.
            if (model.Photo == null)
                parameters[28].Value = DBNull.Value;
            else
                parameters[28].Value = model.Photo;

            // Indexes above are fixed by the array literal. Adding a column means adding a
            // parameter here, in both SQL strings and in the model.
            return parameters;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(TortaVia.NetTrmp.Common.Model.People model)
        {
            // Success means at least one row was affected by the insert.
            int rows = SqlHelper.ExecuteNonQuery(InsertSql, GetSqlParameters(model));
            return rows > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(TortaVia.NetTrmp.Common.Model.People model)
        {
            // Returns false when no People row has the model's Username, because the update then
            // affects zero rows.
            int rows = SqlHelper.ExecuteNonQuery(UpdateSql, GetSqlParameters(model));
            return rows > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string Username)
        {
            // A single parameter array is shared by all six statements. It is declared without a
            // size, so ADO.NET takes the size from the value.
            SqlParameter[] delpars = { new SqlParameter("@Username", SqlDbType.NVarChar) { SqlValue = Username } };
            // Order matters here. The two backup inserts read People and People_add, so they must
            // run before the deletes that remove those rows.
            List<string> strSql = new List<string>();
            strSql.Add(@"
insert into PeopleBackup(
	[Username]
	,[Name]
	,[Password]
	,[IDCard]
	,[Audited]
	,[Company]
	,[WorkNo]
	,[WorkType]
	,[Department]
	,[Job]
	,[Email]
	,[Telephone]
	,[Degree]
	,[sex]
	,[JoinTime]
	,[BornTime]
	,[RegTime]
	,[Info]
	,[Nation]
	,[TrainManageType]
	,[TrainSkillType]
	,[JobRank]
	,[PositionRank]
	,[PositionLevel]
	,[PositionSequence]
	,[SubGroup]
	,[CompanyAttribute]
	,[LaborCategory]
    ,[Photo]
)
	select
		[Username]
		,[Name]
		,[Password]
		,[IDCard]
		,[Audited]
		,[Company]
		,[WorkNo]
		,[WorkType]
		,[Department]
		,[Job]
		,[Email]
		,[Telephone]
		,[Degree]
		,[sex]
		,[JoinTime]
		,[BornTime]
		,[RegTime]
		,[Info]
		,[Nation]
		,[TrainManageType]
		,[TrainSkillType]
		,[JobRank]
		,[PositionRank]
		,[PositionLevel]
		,[PositionSequence]
		,[SubGroup]
		,[CompanyAttribute]
	    ,[LaborCategory]
        ,[Photo]
	from People where [Username] = @Username");
            // Copies the person's People_add row into PeopleAddBackup. A person with no such row
            // copies nothing, since an insert from an empty select adds zero rows.
            strSql.Add(@"
insert into PeopleAddBackup(
	[Username]
	,[Integral]
	,[Integral_free]
	,[LoginTimes]
	,[LastTime]
	,[CurrentTime]
)
	select 
		[Username]
		,[Integral]
		,[Integral_free]
		,[LoginTimes]
		,[LastTime]
		,[CurrentTime]
	from People_add where [Username] = @Username");
            // Group memberships are only flagged with DeleteSign=1 and kept. Permissions and the
            // two People rows are removed.
            strSql.Add("update tdcom_GroupUser set [DeleteSign]=1 where [UserId]=@Username");
            strSql.Add("delete from [tdcom_UserPermission] where [Username]=@Username");
            strSql.Add("delete from [People_Add] where [Username]=@Username");
            // The People row is removed last, after the rows keyed by the same Username in the
            // other tables.
            strSql.Add("delete from [People] where [Username]=@Username");

            // The six statements and six arrays are paired by position when passed to
            // SqlHelper.ExeMulitSqlWithTrans, and its result is returned. Adding a statement means
            // adding another array entry.
            return SqlHelper.ExeMulitSqlWithTrans(strSql, new SqlParameter[][] { delpars, delpars, delpars, delpars, delpars, delpars });
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable Search(string Username, string Name, string Password, bool IsSearchIDCard, string IDCard, string Audited, string Company, bool IsSearchWorkNo, string WorkNo, bool IsSearchWorkType, bool IsWorkTypeNotNull, string WorkType, bool IsSearchDepartment, string Department, bool IsSearchJob, string Job, bool IsSearchEmail, string Email, bool IsSearchTelephone, string Telephone, bool IsSearchDegree, string Degree, bool IsSearchsex, string sex, bool IsSearchJoinTime, DateTime? JoinTime, bool IsSearchBornTime, DateTime? BornTime, DateTime? RegTime, bool IsSearchInfo, string Info, bool IsSearchNation, string Nation, bool IsSearchTrainManageType, int? TrainManageType, bool IsSearchTrainSkillType, int? TrainSkillType, bool IsSearchJobRank, string JobRank, bool IsSearchPositionRank, string PositionRank, bool IsSearchPositionLevel, string PositionLevel, bool IsSearchPositionSequence, string PositionSequence, bool IsSearchSubGroup, string SubGroup, bool IsSearchCompanyAttribute, int? CompanyAttribute, bool IsSearchLaborCategory, int? LaborCategory, bool IsSearchPhoto, Guid? Photo, string searchText, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            // The constant true condition lets every appended filter begin with "and", whichever
            // filters apply.
            strSql.Append("select * FROM People where 1=1 ");
            // A parameter is added only for a filter that appears in the text. The list grows with
            // the filters used and stays empty when none apply.
            List<SqlParameter> psl = new List<SqlParameter>();
            // Username, Name, Password, Audited and Company filter only when non-blank. None of
            // them can be used to search for NULL.
            if (!string.IsNullOrWhiteSpace(Username))
            {
                psl.Add(new SqlParameter("@Username", SqlDbType.VarChar) { SqlValue = Username });
                strSql.Append(" and Username = @Username ");
            }
            if (!string.IsNullOrWhiteSpace(Name))
            {
                psl.Add(new SqlParameter("@Name", SqlDbType.NVarChar) { SqlValue = Name });
                // Name uses LIKE with the value exactly as given, so wildcards come from the
                // caller. Plain text without wildcards matches only whole names.
                strSql.Append(" and Name like @Name ");
            }
            if (!string.IsNullOrWhiteSpace(Password))
            {
                psl.Add(new SqlParameter("@Password", SqlDbType.VarChar, 16) { SqlValue = Password });
                strSql.Append(" and Password = @Password ");
            }
            // This is the flag pattern used below. With the flag off, the column is ignored. With
            // it on, a blank value matches NULL, and a non-blank value matches by equality here
            // and by LIKE for most text columns below. For example, IsSearchIDCard=true with
            // IDCard="" adds "IDCard is null" and no parameter.
            if (IsSearchIDCard)
            {
                if (string.IsNullOrWhiteSpace(IDCard))
                {
                    strSql.Append(" and IDCard is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@IDCard", SqlDbType.VarChar, 32) { SqlValue = IDCard });
                    strSql.Append(" and IDCard = @IDCard ");
                }
            }
            if (!string.IsNullOrWhiteSpace(Audited))
            {
                psl.Add(new SqlParameter("@Audited", SqlDbType.Char, 1) { SqlValue = Audited });
                strSql.Append(" and Audited = @Audited ");
            }
            if (!string.IsNullOrWhiteSpace(Company))
            {
                psl.Add(new SqlParameter("@Company", SqlDbType.VarChar, 128) { SqlValue = Company });
                // Matches the company itself and any company whose ID starts with this one
                // followed by a colon. For "12" that means "12", "12:3" and "12:3:7", but not
                // "123". The one parameter is used twice in the text.
                strSql.Append(" and (Company=@Company or Company like @Company+':%') ");
            }
            if (IsSearchWorkNo)
            {
                if (string.IsNullOrWhiteSpace(WorkNo))
                {
                    strSql.Append(" and WorkNo is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@WorkNo", SqlDbType.VarChar, 32) { SqlValue = WorkNo });
                    strSql.Append(" and WorkNo = @WorkNo ");
                }
            }
            if (IsSearchWorkType)
            {
                if (string.IsNullOrWhiteSpace(WorkType))
                {
                    strSql.Append(" and WorkType is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@WorkType", SqlDbType.NVarChar, 32) { SqlValue = WorkType });
                    strSql.Append(" and WorkType like @WorkType ");
                }
            }
            // Independent of IsSearchWorkType: it drops rows whose WorkType is NULL or empty, and
            // both filters can apply in one query.
            if (IsWorkTypeNotNull)
            {
                strSql.Append(" and WorkType is not null and WorkType != ''");
            }
            if (IsSearchDepartment)
            {
                if (string.IsNullOrWhiteSpace(Department))
                {
                    strSql.Append(" and Department is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@Department", SqlDbType.NVarChar, 64) { SqlValue = Department });
                    strSql.Append(" and Department like @Department ");
                }
            }
            if (IsSearchJob)
            {
                if (string.IsNullOrWhiteSpace(Job))
                {
                    strSql.Append(" and Job is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@Job", SqlDbType.NVarChar, 32) { SqlValue = Job });
                    strSql.Append(" and Job like @Job ");
                }
            }
            if (IsSearchEmail)
            {
                if (string.IsNullOrWhiteSpace(Email))
                {
                    strSql.Append(" and Email is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@Email", SqlDbType.VarChar, 64) { SqlValue = Email });
                    strSql.Append(" and Email like @Email ");
                }
            }
            if (IsSearchTelephone)
            {
                if (string.IsNullOrWhiteSpace(Telephone))
                {
                    strSql.Append(" and Telephone is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@Telephone", SqlDbType.VarChar, 32) { SqlValue = Telephone });
                    strSql.Append(" and Telephone like @Telephone ");
                }
            }
            if (IsSearchDegree)
            {
                if (string.IsNullOrWhiteSpace(Degree))
                {
                    strSql.Append(" and Degree is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@Degree", SqlDbType.NVarChar, 8) { SqlValue = Degree });
                    strSql.Append(" and Degree like @Degree ");
                }
            }
            // sex, like Nation further down, compares with equality rather than LIKE.
            if (IsSearchsex)
            {
                if (string.IsNullOrWhiteSpace(sex))
                {
                    strSql.Append(" and sex is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@sex", SqlDbType.NVarChar, 2) { SqlValue = sex });
                    strSql.Append(" and sex = @sex ");
                }
            }
            // Date filters use exact equality on the stored DateTime, so a value with a time part
            // matches only that instant. With the flag on and no value, the filter matches NULL.
            if (IsSearchJoinTime)
            {
                if (JoinTime.HasValue)
                {
                    psl.Add(new SqlParameter("@JoinTime", SqlDbType.DateTime) { SqlValue = JoinTime.Value });
                    strSql.Append(" and JoinTime=@JoinTime ");
                }
                else
                {
                    strSql.Append(" and JoinTime is null ");
                }
            }
            if (IsSearchBornTime)
            {
                if (BornTime.HasValue)
                {
                    psl.Add(new SqlParameter("@BornTime", SqlDbType.DateTime) { SqlValue = BornTime.Value });
                    strSql.Append(" and BornTime=@BornTime ");
                }
                else
                {
                    strSql.Append(" and BornTime is null ");
                }
            }
            // RegTime has no flag: null means no filter, so this search cannot ask for a NULL
            // RegTime.
            if (RegTime.HasValue)
            {
                psl.Add(new SqlParameter("@RegTime", SqlDbType.DateTime) { SqlValue = RegTime.Value });
                strSql.Append(" and RegTime=@RegTime ");
            }
            if (IsSearchInfo)
            {
                if (string.IsNullOrWhiteSpace(Info))
                {
                    strSql.Append(" and Info is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@Info", SqlDbType.NVarChar, 512) { SqlValue = Info });
                    strSql.Append(" and Info like @Info ");
                }
            }
            if (IsSearchNation)
            {
                if (string.IsNullOrWhiteSpace(Nation))
                {
                    strSql.Append(" and Nation is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@Nation", SqlDbType.NVarChar, 16) { SqlValue = Nation });
                    strSql.Append(" and Nation = @Nation ");
                }
            }
            if (IsSearchTrainManageType)
            {
                if (TrainManageType.HasValue)
                {
                    psl.Add(new SqlParameter("@TrainManageType", SqlDbType.Int, 4) { SqlValue = TrainManageType.Value });
                    strSql.Append(" and TrainManageType=@TrainManageType ");
                }
                else
                {
                    strSql.Append(" and TrainManageType is null ");
                }
            }
            if (IsSearchTrainSkillType)
            {
                if (TrainSkillType.HasValue)
                {
                    psl.Add(new SqlParameter("@TrainSkillType", SqlDbType.Int, 4) { SqlValue = TrainSkillType.Value });
                    strSql.Append(" and TrainSkillType=@TrainSkillType ");
                }
                else
                {
                    strSql.Append(" and TrainSkillType is null ");
                }
            }
            if (IsSearchJobRank)
            {
                if (string.IsNullOrWhiteSpace(JobRank))
                {
                    strSql.Append(" and JobRank is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@JobRank", SqlDbType.NVarChar, 32) { SqlValue = JobRank });
                    strSql.Append(" and JobRank like @JobRank ");
                }
            }
            if (IsSearchPositionRank)
            {
                if (string.IsNullOrWhiteSpace(PositionRank))
                {
                    strSql.Append(" and PositionRank is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@PositionRank", SqlDbType.NVarChar, 32) { SqlValue = PositionRank });
                    strSql.Append(" and PositionRank like @PositionRank ");
                }
            }
            if (IsSearchPositionLevel)
            {
                if (string.IsNullOrWhiteSpace(PositionLevel))
                {
                    strSql.Append(" and PositionLevel is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@PositionLevel", SqlDbType.NVarChar, 32) { SqlValue = PositionLevel });
                    strSql.Append(" and PositionLevel like @PositionLevel ");
                }
            }
            if (IsSearchPositionSequence)
            {
                if (string.IsNullOrWhiteSpace(PositionSequence))
                {
                    strSql.Append(" and PositionSequence is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@PositionSequence", SqlDbType.NVarChar, 32) { SqlValue = PositionSequence });
                    strSql.Append(" and PositionSequence like @PositionSequence ");
                }
            }
            if (IsSearchSubGroup)
            {
                if (string.IsNullOrWhiteSpace(SubGroup))
                {
                    strSql.Append(" and SubGroup is null ");
                }
                else
                {
                    psl.Add(new SqlParameter("@SubGroup", SqlDbType.NVarChar, 32) { SqlValue = SubGroup });
                    strSql.Append(" and SubGroup like @SubGroup ");
                }
            }
            if (IsSearchCompanyAttribute)
            {
                if (CompanyAttribute.HasValue)
                {
                    psl.Add(new SqlParameter("@CompanyAttribute", SqlDbType.Int, 4) { SqlValue = CompanyAttribute.Value });
                    strSql.Append(" and CompanyAttribute=@CompanyAttribute ");
                }
                else
                {
                    strSql.Append(" and CompanyAttribute is null ");
                }
            }

            if (IsSearchLaborCategory)
            {
                if (LaborCategory.HasValue)
                {
                    psl.Add(new SqlParameter("@LaborCategory", SqlDbType.Int, 4) { SqlValue = LaborCategory.Value });
                    strSql.Append(" and LaborCategory=@LaborCategory ");
                }
                else
                {
                    strSql.Append(" and LaborCategory is null ");
                }
            }
            if (IsSearchPhoto)
            {
                if (Photo.HasValue)
                {
                    psl.Add(new SqlParameter("@Photo", SqlDbType.UniqueIdentifier) { SqlValue = Photo.Value });
                    strSql.Append(" and Photo=@Photo ");
                }
                else
                {
                    strSql.Append(" And Photo is null ");
                }
            }
            // Checked with IsNullOrEmpty, so whitespace-only text still filters. The value is
            // wrapped before binding; for example, "li" becomes "%li%" and matches any Username or
            // Name containing it.
            if (!string.IsNullOrEmpty(searchText))
            {
                psl.Add(new SqlParameter("@searchText", SqlDbType.VarChar) { SqlValue = "%" + searchText + "%" });
                strSql.Append(" and (Username like @searchText or Name like @searchText) ");
            }

            // The text is complete before paging. DoPageInfo receives the same array that is
            // passed to the query afterwards.
            string sql = strSql.ToString();
            SqlParameter[] ps = psl.ToArray();
            if (pageInfo != null)
                sql = SqlHelper.DoPageInfo(sql, ps, pageInfo);
            return SqlHelper.ExecuteDataTable(sql, ps, CommandType.Text, null);
        }

        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="userText">用户ID和用户姓名</param>
        /// <param name="companyId">公司ID</param>
        /// <param name="position">职位</param>
        /// <param name="audit">审核状态（0-未通过，1-已通过，-1-全部）</param>
        /// <param name="formalPhoto">是否已上传正式照片（1-已上传，0-未上传，-1-全部）</param>
        /// <param name="searchSubCompanyUsers">是否查询下级公司用户</param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public DataTable Search(string userText, string companyId, string position, int audit, int formalPhoto, bool searchSubCompanyUsers, PageInfo pageInfo)
        {
            // Joins Company for the company name and tdcom_PeoplePhoto for the formal photo. Both
            // are left joins, so people without a matching row still appear with NULLs, and a
            // person with several photo rows appears once per row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"
SELECT [People].*
      ,Company.[Name] as 'CompanyName'
      ,tdcom_PeoplePhoto.[Photo] as 'FormalPhoto'
FROM [People]
    left join [Company] on [People].[Company]=[Company].[ID]
    left join [tdcom_PeoplePhoto] on tdcom_PeoplePhoto.[Username]=People.[Username]
where 1=1
");
            if (!string.IsNullOrWhiteSpace(userText))
            {
                // The wildcards are added in SQL, so userText is matched as a substring of
                // Username or Name without the caller supplying percent signs.
                strSql.Append(" and ([People].[Username] like '%' + @UserText + '%' or [People].[Name] like '%' + @UserText + '%')");
            }
            if (!string.IsNullOrWhiteSpace(companyId))
            {
                if (searchSubCompanyUsers)
                {
                    strSql.Append(" and ([People].[Company] = @CompanyId or [People].[Company] like @CompanyId + ':%')");
                }
                else
                {
                    strSql.Append(" and [People].[Company] = @CompanyId");
                }
            }
            // Keeps a person when at least one position linked to them has a name containing the
            // text.
            if (!string.IsNullOrWhiteSpace(position))
            {
                strSql.Append(@"
and (
    select count(*) 
    from tdcom_PositionPeopleRelation 
        left join tdcom_Position on tdcom_PositionPeopleRelation.[PositionId] = tdcom_Position.[PositionId]
    where
        tdcom_PositionPeopleRelation.[Username] = [People].[Username] and
        tdcom_Position.[PositionName] like '%' + @Position + '%'
) > 0");
            }
            // An audit value of -1 skips the filter. Any other value is compared with Audited.
            if (audit != -1)
            {
                strSql.Append(" and [People].[Audited]=@Audit");
            }
            // formalPhoto 1 keeps people with a photo and 0 keeps those without. Any other value,
            // -1 included, adds no filter.
            if (formalPhoto == 1)
            {
                strSql.Append(" and [tdcom_PeoplePhoto].[Photo] is not null");
            }
            else if (formalPhoto == 0)
            {
                strSql.Append(" and [tdcom_PeoplePhoto].[Photo] is null");
            }
            // All four parameters are always passed, even when their clauses are absent. The
            // SqlParameter(string, object) constructor infers each type from its value.
            SqlParameter[] ps = new SqlParameter[] 
            {
                new SqlParameter("@UserText",userText),
                new SqlParameter("@CompanyId",companyId),
                new SqlParameter("@Position",position),
                new SqlParameter("@Audit",audit)
            };
            string strWhere = strSql.ToString();
            // When pageInfo is present, the finished text and the same array go to DoPageInfo, and
            // the rewritten text is what runs.
            if (pageInfo != null)
                strWhere = SqlHelper.DoPageInfo(strWhere, ps, pageInfo);
            return SqlHelper.ExecuteDataTable(strWhere, ps);
        }

        /// <summary>
        /// Lists audited people (Audited=1) with their company ID and name, optionally narrowed by
        /// company and by a substring of Username or Name.
        /// </summary>
        public DataTable DirectShareSelectionSearch(string companyId, string searchText, bool searchSubCompanyUsers, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"
select 
    People.[Username],
    People.[Name],
    People.[Sex],
    People.[Company] as 'CompanyId',
    Company.[Name] as 'CompanyName'
from People
    left join Company on People.[Company] = Company.[ID]
where 1=1 and Audited=1 
");
            // Uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so a whitespace-only companyId
            // still adds a filter.
            if (!string.IsNullOrEmpty(companyId))
            {
                if (searchSubCompanyUsers)
                {
                    strSql.Append(" and (People.[Company]=@CompanyId or People.[Company] like @CompanyId + ':%')");
                }
                else
                {
                    strSql.Append(" and People.[Company]=@CompanyId");
                }
            }
            if (!string.IsNullOrEmpty(searchText))
            {
                strSql.Append(" and (People.[Username] like '%' + @searchText + '%' or People.[Name] like '%' + @searchText + '%')");
            }
            // Both parameters are always passed, whichever clauses were appended.
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@CompanyId", companyId), new SqlParameter("@searchText", searchText) };
            string strWhere = strSql.ToString();
            if (pageInfo != null)
                strWhere = SqlHelper.DoPageInfo(strWhere, ps, pageInfo);
            return SqlHelper.ExecuteDataTable(strWhere, ps);
        }

        /// <summary>
        /// 获得范围内的用户数量
        /// </summary>
        /// <param name="sCompanyID_Range">单位编号</param>
        /// <returns></returns>
        public int GetPeopleNumByRange(string sCompanyID_Range)
        {
            // Counts audited people in the company and in every company whose ID extends it after
            // a colon.
            string sSQL = "select COUNT(1) from People where [Audited]='1' and (Company=@CompanyID or Company like @CompanyID+':%')";
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) };
            ps[0].Value = sCompanyID_Range;
            // COUNT returns an int, so the scalar can be cast directly.
            return (int)SqlHelper.ExecuteScalar(sSQL, ps);

        }

        public DataTable GetManagerList(string companyId, string userText, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            // distinct collapses a user's several permission rows into one row per user. People
            // and Company are joined through the where clause, so a user with no People row, or
            // whose company has no Company row, is left out.
            strSql.Append(@"
select 
    distinct tdcom_UserPermission.[Username],
    People.[Name],
    People.[Sex],
    People.[Company] as 'CompanyId',
    Company.[Name] as 'CompanyName'
from [tdcom_UserPermission]
left join tdcom_RoleGroup on [tdcom_UserPermission].RoleID = tdcom_RoleGroup.RoleID, [People], [Company] 
where ([tdcom_UserPermission].RoleID <=0 or tdcom_RoleGroup.IsActive = 1) and tdcom_UserPermission.[Username] = People.[Username] and People.[Company] = Company.[ID]
");
            // A permission qualifies when its RoleID is zero or below, regardless of role group,
            // or when its role group is active. Here, unlike DirectShareSelectionSearch,
            // sub-companies are always included.
            if (!string.IsNullOrEmpty(companyId))
            {
                strSql.Append(" and (People.[Company]=@CompanyId or People.[Company] like @CompanyId + ':%')");
            }
            if (!string.IsNullOrEmpty(userText))
            {
                strSql.Append(" and (People.[Username] like '%' + @searchText + '%' or People.[Name] like '%' + @searchText + '%')");
            }
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@CompanyId", companyId), new SqlParameter("@searchText", userText) };
            string strWhere = strSql.ToString();
            if (pageInfo != null)
                strWhere = SqlHelper.DoPageInfo(strWhere, ps, pageInfo);
            return SqlHelper.ExecuteDataTable(strWhere, ps);
        }

        /// <summary>
        /// 根据公司获取人员数量
        /// </summary>
        /// <param name="companyId">公司ID</param>
        /// <param name="auditState">审核状态</param>
        /// <param name="includeSubCompany">是否包含子公司人员</param>
        /// <returns></returns>
        public int GetCountByCompanyId(string companyId, int auditState, bool includeSubCompany)
        {
            // The company condition is always present, so the where clause is never empty.
            string strSql = "select count(*) from [People] where ";
            if (includeSubCompany)
            {
                strSql += @"([Company]=@CompanyId or [Company] like @CompanyId + ':%')";
            }
            else
            {
                strSql += @"[Company]=@CompanyId";
            }
            // Only 0 and 1 add an Audited filter, inlined as a number. Any other auditState counts
            // every person. For auditState=1 the text gains " and [Audited]=1".
            if (auditState == 0 || auditState == 1)
            {
                strSql += string.Format(" and [Audited]={0}", auditState);
            }
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@CompanyId", SqlDbType.VarChar, 128) };
            ps[0].Value = companyId;
            object obj = SqlHelper.ExecuteScalar(strSql, ps);
            // A null or DBNull scalar returns 0.
            if (obj != null && obj != System.DBNull.Value)
            {
                return (int)obj;
            }
            return 0;
        }

        /// <summary>
        /// 重置单位下人员审核状态
        /// </summary>
        /// <param name="companyId">单位ID</param>
        /// <param name="auditState">审核状态</param>
        /// <returns>返回影响的记录数</returns>
        public int ResetAuditState(string companyId, int auditState)
        {
            // Only rows whose Audited differs from the target are updated, so the returned count
            // is the number of people actually changed across the company and its sub-companies.
            string strSql = "update [People] set [Audited]=@Audited where [Audited]!=@Audited and ([Company]=@Company or [Company] like @Company + ':%')";
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@Company", SqlDbType.VarChar, 128), new SqlParameter("@Audited", SqlDbType.Char, 1) };
            ps[0].Value = companyId;
            // An auditState of 0 sets '0'; any other value sets '1'.
            if (auditState == 0)
            {
                ps[1].Value = '0';//不通过
            }
            else
            {
                ps[1].Value = '1';//通过
            }
            return SqlHelper.ExecuteNonQuery(strSql, ps);
        }
        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <param name="sUsername">用户名(用户名或者姓名)</param>
        /// <param name="sCompanyID">单位编号</param>
        /// <returns></returns>
        public DataTable GetPeopleListByUsernameAndCompanyID(string sUsername, string sCompanyID)
        {
            // Two optional filters: a substring of Username or Name, and the company with its
            // sub-companies. With both blank, every person is returned.
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> ps = new List<SqlParameter>();
            sb.Append("select * from people where 1=1 ");
            if (!string.IsNullOrEmpty(sUsername))
            {
                sb.Append(" and (Username like '%'+@UserName+'%' or [Name] like '%'+@Username+'%')");
                ps.Add(new SqlParameter("@UserName", System.Data.SqlDbType.VarChar, 32) { SqlValue = sUsername });
            }
            if (!string.IsNullOrEmpty(sCompanyID))
            {
                sb.Append(" and (Company=@CompanyID or Company like @CompanyID+':%')");
                ps.Add(new SqlParameter("@CompanyID", System.Data.SqlDbType.VarChar, 32) { SqlValue = sCompanyID });
            }
            return SqlHelper.ExecuteDataTable(sb.ToString(), ps.ToArray());
        }

        /// <summary>
        /// Returns the People rows for the given usernames, with the company name fetched from
        /// Company by a correlated subquery.
        /// </summary>
        public DataTable GetPeopleInfos(List<string> Usernames)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> ps = new List<SqlParameter>();
            sb.Append("select *,(select Name from Company where Company.ID = People.Company) as CompanyName from People where [Username] in (");
            // Each name gets its own numbered parameter; for example, two names give "in
            // (@Username0,@Username1)". A null entry is sent as an empty string.
            for (int i = 0; i < Usernames.Count; i++)
            {
                string paramName = "@Username" + i;
                sb.Append(paramName);
                ps.Add(new SqlParameter(paramName, SqlDbType.VarChar) { SqlValue = Usernames[i] ?? string.Empty });
                if (i < Usernames.Count - 1)
                {
                    sb.Append(",");
                }
            }
            // An empty list produces "in (null)", which matches no row, so the result is an empty
            // table rather than a syntax error.
            if (Usernames.Count == 0)
            {
                sb.Append("null");
            }
            sb.Append(")");
            return SqlHelper.ExecuteDataTable(sb.ToString(), ps.ToArray());
        }

        /// <summary>
        /// Username或WorkNo精确查询人员
        /// </summary>
        /// <param name="UsernameOrWorkNo">用户名或者工号</param>
        /// <returns></returns>
        public DataTable GetPeopleFromUsernameOrWorkNo(string UsernameOrWorkNo)
        {
            // One value is compared with both Username and WorkNo, so more than one row can come
            // back when a username equals another person's work number.
            string strSql = @"select * from people where UserName=@UsernameOrWorkNo or WorkNo=@UsernameOrWorkNo ";
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@UsernameOrWorkNo", SqlDbType.VarChar, 256) };
            ps[0].Value = UsernameOrWorkNo;
            return SqlHelper.ExecuteDataTable(strSql, ps);
        }
        /// <summary>
        /// 根据公司Id,、搜索条件获取人员账户和公司名字
        /// </summary>
        /// <returns></returns>
        public DataTable GetUserNameAndCompanyMsg(string searchText , string companyId)
        {
            // {0} is filled with the filters built below, and the template has no other braces.
            // CompanyName joins the parent and company names with a colon. Under SQL Server's
            // default null concatenation, a company without a parent gives NULL there.
            string strSql = @"select People.Username,People.Name,Company.ID,(parentCompany.Name+':'+Company.Name) as CompanyName from People 
                            left join Company on Company.ID = People.Company
                            left join Company as parentCompany on Company.Parent = parentCompany.ID
                            where People.Audited= 1 {0}";
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> ps = new List<SqlParameter>();
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                sb.Append(" AND (People.Username like '%'+@searchText+'%' or People.Name like '%'+@searchText+'%') ");
                var mySqlParameter = new SqlParameter("@searchText", SqlDbType.VarChar, 32);
                mySqlParameter.SqlValue = searchText;
                ps.Add(mySqlParameter);
            }
            if (!string.IsNullOrWhiteSpace(companyId))
            {
                // Filters on the joined Company.ID rather than on People.Company, with
                // sub-companies included.
                sb.Append(" and (Company.ID=@CompanyId or Company.ID like @CompanyId + ':%')");
                var mySqlParameter = new SqlParameter("@CompanyId", SqlDbType.VarChar, 64);
                mySqlParameter.SqlValue = companyId;
                ps.Add(mySqlParameter);
            }
            // string.Format turns the StringBuilder into its text. With no filters, every audited
            // person is listed.
            return SqlHelper.ExecuteDataTable(string.Format(strSql, sb), ps.ToArray());
        }

        /// <summary>
        /// 根据手机号在人员信息表中查询符合条件的人员
        /// </summary>
        /// <param name="phone">手机号</param>
        /// <returns></returns>
        public DataTable GetPeopleByPhone(string phone)
        {
            // Exact match on Telephone, so a number shared by several people returns all of them.
            string strSql = "select * from people where Telephone = @phone";
            List<SqlParameter> ps = new List<SqlParameter> { new SqlParameter("@phone",SqlDbType.VarChar , 32) {Value=phone} };
            return SqlHelper.ExecuteDataTable(strSql, ps.ToArray());
        }

        /// <summary>
        /// 通过公司Id获取本公司及次级公司的人员列表
        /// </summary>
        /// <param name="companyId">公司的Id</param>
        /// <returns></returns>
        public DataTable GetPeoplesByCompany(string companyId)
        {
            // Covers the company and its sub-companies, with no audit filter.
            string strSql = "select * from people where Company = @companyId or Company like @companyId+':%'";
            List<SqlParameter> ps = new List<SqlParameter> { new SqlParameter("@companyId", SqlDbType.VarChar, 32) { Value = companyId } };
            return SqlHelper.ExecuteDataTable(strSql, ps.ToArray());
        }
        #endregion  BasicMethod
    }
}
