/*
 * Persists training-certificate records in the tdTraMS_TrainOutCertificate table of the database
 * picked by a customer token, with single-row insert, update, existence check, filtered delete and
 * filtered paged search. Insert and update share one parameter builder, so a model's eleven column
 * values are bound the same way for both statements. InsertCertificateDataTran reuses that builder
 * and the insert text to replace every certificate of a project in one batch, first deleting the
 * old rows and then inserting each new one. Every method resolves its connection helper through
 * DBConnection.GetSqlHelper on each call rather than keeping state.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    /// <summary>
    /// 数据访问类:TrainOutCertificate
    /// </summary>
    public class TrainOutCertificate : ITrainOutCertificate
	{
		public TrainOutCertificate()
		{
        }
        #region  ExtensionMethod
                #region BasicMethod
        #region GetModelPara
        /// <summary>
        /// Builds the full set of eleven named parameters from a model, used by both insertsql and
        /// updatesql, so any new column must be added here and to both SQL strings.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate model)
        {
            // Remark, UpdatePerson and UpdateTime are the optional columns: a null model value is
            // turned into DBNull so the column is written as SQL NULL.
            SqlParameter[] parameters = {
					new SqlParameter("@TrainOutCertificateId", SqlDbType.UniqueIdentifier,16){SqlValue=model.TrainOutCertificateId},
					new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier,16){SqlValue=model.ProjId},
					new SqlParameter("@ProjType", SqlDbType.Int,4){SqlValue=model.ProjType},
					new SqlParameter("@CertificateTypeId", SqlDbType.UniqueIdentifier,16){SqlValue=model.CertificateTypeId},
					new SqlParameter("@CertificateName", SqlDbType.NVarChar,64){SqlValue=model.CertificateName},
					new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue=(object)model.Remark ?? DBNull.Value},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue=(object)model.UpdatePerson ?? DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=(object)model.UpdateTime ?? DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=model.DelSign}};
            return parameters;
        }
        #endregion
        
        #region   Method
        public static readonly string insertsql = "insert into [tdTraMS_TrainOutCertificate]([TrainOutCertificateId],[ProjId],[ProjType],[CertificateTypeId],[CertificateName],[Remark],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainOutCertificateId,@ProjId,@ProjType,@CertificateTypeId,@CertificateName,@Remark,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
        /// <summary>
        /// The key column appears only in the WHERE clause, so the same parameter array serves both
        /// statements; an id with no row updates nothing.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainOutCertificate] set [ProjId]=@ProjId,[ProjType]=@ProjType,[CertificateTypeId]=@CertificateTypeId,[CertificateName]=@CertificateName,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [TrainOutCertificateId]=@TrainOutCertificateId";

        
        
        /// <summary>
        /// The result is whatever SqlHelper_Extend.Exists reports for the count query on the given
        /// certificate id.
        /// </summary>
        public bool Exists(string customerToken,Guid TrainOutCertificateId)
        {
            StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_TrainOutCertificate]");
			strSql.Append(" where  [TrainOutCertificateId]=@TrainOutCertificateId ");
            List<SqlParameter> parameters = new List<SqlParameter>{new SqlParameter("@TrainOutCertificateId", SqlDbType.UniqueIdentifier,16)
					{
					    Value = TrainOutCertificateId
                                        }};
			return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken),strSql.ToString(),parameters.ToArray());
        }

        /// <summary>
        /// Returns true when at least one row was inserted.
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate model)
        {
            var helper = DBConnection.GetSqlHelper(customerToken);
            return helper.ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Returns false when no row carries the model's TrainOutCertificateId, since zero rows are
        /// then affected.
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate model)
        {
            var helper = DBConnection.GetSqlHelper(customerToken);
            return helper.ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }


        /// <summary>
        /// Either id can narrow the delete; with both null nothing is run and false is returned, so
        /// this never clears the whole table.
        /// </summary>
        public bool Delete(string customerToken,Guid? TrainOutCertificateId, Guid? ProjId)
        {
            StringBuilder strSql = new StringBuilder();
            if (TrainOutCertificateId!=null|| ProjId!=null)
            {
                // "where 1=1" lets each optional condition be appended with a leading AND
                // regardless of which ones are present.
                strSql.Append("delete from [tdTraMS_TrainOutCertificate] where 1=1 ");

                List<SqlParameter> parameters = new List<SqlParameter>();

                if (TrainOutCertificateId != null)
                {
                    strSql.Append(" And  [TrainOutCertificateId]=@TrainOutCertificateId ");
                    parameters.Add(new SqlParameter("@TrainOutCertificateId", SqlDbType.UniqueIdentifier, 16)
                    { Value = TrainOutCertificateId });
                }
                if (ProjId != null)
                {
                    // A project-based delete also pins ProjType to TrainOut_Application, so rows
                    // of the same ProjId under another type survive; a delete by certificate id
                    // alone has no such type check. Example: ProjId only gives "where 1=1 And
                    // [ProjId]=@ProjId And [ProjType]=@ProjType" with two parameters.
                    strSql.Append(" And  [ProjId]=@ProjId ");
                    parameters.Add(new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier, 16)
                    { Value = ProjId });
                    strSql.Append(" And  [ProjType]=@ProjType ");
                    parameters.Add(new SqlParameter("@ProjType", SqlDbType.Int, 4)
                    { Value = (int)Model.Enums.MoudleId.TrainOut_Application });
                }

                var helper = DBConnection.GetSqlHelper(customerToken);
                return helper.ExecuteNonQuery(strSql.ToString(), parameters.ToArray()) > 0;

            }
            return false;
        }
        
        public List<T> Search<T>(string customerToken,Guid? TrainOutCertificateId,Guid? ProjId,int? ProjType,Guid? CertificateTypeId,string CertificateName,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate,new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            strSql.Append("select * FROM tdTraMS_TrainOutCertificate where 1=1 ");
            if(TrainOutCertificateId!=null)
            {
                strSql.Append(" AND [TrainOutCertificateId] = @TrainOutCertificateId ");
                SqlParameter parameter = new SqlParameter("@TrainOutCertificateId", SqlDbType.UniqueIdentifier,16){SqlValue = TrainOutCertificateId.Value};
                parameters.Add(parameter);
            }
            if(ProjId!=null)
            {
                strSql.Append(" AND [ProjId] = @ProjId ");
                SqlParameter parameter = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier,16){SqlValue = ProjId.Value};
                parameters.Add(parameter);
            }
            if(ProjType!=null)
            {
                strSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter parameter = new SqlParameter("@ProjType", SqlDbType.Int,4){SqlValue = ProjType.Value};
                parameters.Add(parameter);
            }
            if(CertificateTypeId!=null)
            {
                strSql.Append(" AND [CertificateTypeId] = @CertificateTypeId ");
                SqlParameter parameter = new SqlParameter("@CertificateTypeId", SqlDbType.UniqueIdentifier,16){SqlValue = CertificateTypeId.Value};
                parameters.Add(parameter);
            }
            if(CertificateName!=null)
            {
                // The string filters use LIKE with the value passed as-is, so callers supply any %
                // or _ wildcards; without them the match is exact apart from SQL Server's
                // collation rules.
                strSql.Append(" AND [CertificateName] like @CertificateName ");
                SqlParameter parameter = new SqlParameter("@CertificateName", SqlDbType.NVarChar,64){SqlValue = CertificateName};
                parameters.Add(parameter);
            }
            if(Remark!=null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue = Remark};
                parameters.Add(parameter);
            }
            if(Creator!=null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = Creator};
                parameters.Add(parameter);
            }
            if(AddTime!=null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = AddTime.Value};
                parameters.Add(parameter);
            }
            if(UpdatePerson!=null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue = UpdatePerson};
                parameters.Add(parameter);
            }
            if(UpdateTime!=null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = UpdateTime.Value};
                parameters.Add(parameter);
            }
            if(DelSign!=null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue = DelSign.Value};
                parameters.Add(parameter);
            }
            var helper = DBConnection.GetSqlHelper(customerToken);
            var parms = parameters.ToArray();
            // The SQL actually run comes from DoPageInfo, which receives the built filter, the
            // same parameter array and pageInfo.
            string sql = SqlHelper_Extend.DoPageInfo(helper, strSql, parms, pageInfo);
            var dt = helper.ExecuteDataTable(sql, parms);
            // Rows are mapped into T by the model's DataTableToList, which is why T must derive
            // from the certificate model and have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate.DataTableToList<T>(dt);
        }


        /// <summary>
        /// 保存证书材料
        /// </summary>
        public bool InsertCertificateDataTran(string customerToken, Guid gProjID, List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCertificate> certificateList, string sCurUsername)
        {
            // cmdlist and paralist are parallel: entry i of one is run with entry i of the other,
            // so both must always grow together.
            List<string> cmdlist = new List<string>();
            List<SqlParameter[]> paralist = new List<SqlParameter[]>();

            // The delete comes first so the project's existing TrainOut_Application certificates
            // are gone before the new list is inserted; the type value is concatenated as an
            // integer literal while ProjId stays a parameter.
            cmdlist.Add("delete from tdTraMS_TrainOutCertificate where ProjId=@ProjId" + " and ProjType=" + (int)Model.Enums.MoudleId.TrainOut_Application);
            paralist.Add(new[] { new SqlParameter("@ProjId", gProjID) });

            // A null or empty list leaves only the delete, which clears the project's
            // certificates.
            if (certificateList != null)
            {
                foreach (var certificate in certificateList)
                {
                    // Each item is modified in place, so after the call the caller's objects hold
                    // the new ids, project, type, creator, time and DelSign 0.
                    certificate.TrainOutCertificateId = Guid.NewGuid();
                    certificate.ProjId = gProjID;
                    certificate.ProjType = (int)Model.Enums.MoudleId.TrainOut_Application;
                    certificate.Creator = sCurUsername;
                    certificate.AddTime = DateTime.Now;
                    certificate.DelSign = 0;
                    cmdlist.Add(insertsql);
                    paralist.Add(GetModelPara(certificate));
                }
            }
            // Both lists are handed to ExeMulitSqlWithTrans in their built order, delete before
            // the inserts, and its boolean result is returned.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), cmdlist, paralist, false);
        }

        #endregion  Method
        #endregion   
        #endregion
    }
}
