/*
 * Reads and writes the rows of one table that link an implementation period to a study class,
 * keyed by RelationID. Every call resolves its own SQL helper through
 * DBConnection.GetSqlHelper(customerToken). Add and Update both bind their parameters through
 * GetModelPara against the static insert and update statements. Search builds a WHERE clause from
 * whichever filters are non-null, lets SqlHelper_Extend.DoPageInfo turn it into the final sorted
 * and paged statement, and maps the resulting DataTable to typed entities.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.Utility.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{

	///<summary>
	///教学计划-实施-学生班接收
	///</summary>
	public class ReceiveClassData : IReceiveClassData
	{


		///<summary>
		///插入时的sql语句
		///</summary>
		public static readonly string insertsql = "insert into [tdTraMS_Implement_ReceiveClassData]([RelationID],[ImpID],[ImpPeriodID],[ImpPeriodNum],[StudyClassID],[StudyClassPeriodNum]) values (@RelationID,@ImpID,@ImpPeriodID,@ImpPeriodNum,@StudyClassID,@StudyClassPeriodNum)";
		///<summary>
		///更新时的sql语句
		///</summary>
		public static readonly string updatesql = "update [tdTraMS_Implement_ReceiveClassData] set [ImpID]=@ImpID,[ImpPeriodID]=@ImpPeriodID,[ImpPeriodNum]=@ImpPeriodNum,[StudyClassID]=@StudyClassID,[StudyClassPeriodNum]=@StudyClassPeriodNum WHERE [RelationID]=@RelationID";




		///<summary>
		///把实体转成参数
		///</summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData model)
		{
			// One array serves both insertsql and updatesql, since each uses all six placeholders;
			// the update uses @RelationID only in its WHERE clause, so the key itself is never
			// changed.
			SqlParameter[] para = new SqlParameter[]{
				new SqlParameter("@RelationID",SqlDbType.UniqueIdentifier){SqlValue=model.RelationID}, 
				new SqlParameter("@ImpID",SqlDbType.UniqueIdentifier){SqlValue=model.ImpID}, 
				new SqlParameter("@ImpPeriodID",SqlDbType.UniqueIdentifier){SqlValue=model.ImpPeriodID}, 
				new SqlParameter("@ImpPeriodNum",SqlDbType.Int){SqlValue=model.ImpPeriodNum}, 
				new SqlParameter("@StudyClassID",SqlDbType.UniqueIdentifier){SqlValue=model.StudyClassID}, 
				new SqlParameter("@StudyClassPeriodNum",SqlDbType.Int){SqlValue=model.StudyClassPeriodNum}, 
			};
			return para;
		}

		///<summary>
		///增加一条记录
		///</summary>
		public  bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData model)
		{
			// The result is true only when the helper reports more than zero affected rows.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}

		///<summary>
		///修改一条记录
		///</summary>
		public  bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData model)
		{

			// When no row has the model's RelationID, zero rows are affected and this returns
			// false; it does not insert a new row.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model),CommandType.Text) > 0;
		}
		///<summary>
		///删除一条记录
		///</summary>
		public  bool Delete(string customerToken, System.Guid RelationID)
		{
			//删除某条记录的sql语句
			string deletesql = @"DELETE FROM [tdTraMS_Implement_ReceiveClassData] WHERE  [RelationID]=@RelationID ";
			// RelationID is the only condition, so this deletes at most the rows with that key and
			// returns false if none exist.
			SqlParameter[] para = new SqlParameter[]{
				new SqlParameter("@RelationID",SqlDbType.UniqueIdentifier){SqlValue=RelationID}, 
			};

			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(deletesql, para, CommandType.Text) > 0;
		}


		///<summary>
		///条件搜索记录
		///</summary>
		public  List<T> Search<T>(string customerToken, Guid? RelationID, Nullable< Guid> ImpID , Nullable< Guid> ImpPeriodID , Nullable< int> ImpPeriodNum , Nullable< Guid> StudyClassID , Nullable< int> StudyClassPeriodNum , PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData, new()
		{
			// The base "WHERE 1=1" lets every filter append " AND ..." without checking whether a
			// condition came before it.
			StringBuilder sqlwhere = new StringBuilder();
            List<SqlParameter> listsqlParameter = new List<SqlParameter>();
			sqlwhere.Append("SELECT * FROM [tdTraMS_Implement_ReceiveClassData] WHERE 1=1 ");
			
			//关联id
			if (RelationID!=null)
			{
				// A null filter adds neither a condition nor a parameter, so all nulls return the
				// whole table, subject to paging. For example, ImpID and StudyClassPeriodNum set
				// give "... WHERE 1=1 AND [ImpID] = @ImpID AND [StudyClassPeriodNum] =
				// @StudyClassPeriodNum" with two parameters.
				sqlwhere.Append(" AND [RelationID] = @RelationID ");
				SqlParameter sqpara = new SqlParameter("@RelationID",SqlDbType.UniqueIdentifier,16){SqlValue=RelationID.Value};
				listsqlParameter.Add(sqpara);
			}
			//实施表ID
			if (ImpID!=null)
			{
				sqlwhere.Append(" AND [ImpID] = @ImpID ");
				SqlParameter sqpara = new SqlParameter("@ImpID",SqlDbType.UniqueIdentifier,16){SqlValue=ImpID.Value};
				listsqlParameter.Add(sqpara);
			}
			
			//实施学期ID
			if (ImpPeriodID!=null)
			{
				sqlwhere.Append(" AND [ImpPeriodID] = @ImpPeriodID ");
				SqlParameter sqpara = new SqlParameter("@ImpPeriodID",SqlDbType.UniqueIdentifier,16){SqlValue=ImpPeriodID.Value};
				listsqlParameter.Add(sqpara);
			}
			
			//实施学期号
			if (ImpPeriodNum!=null)
			{
				sqlwhere.Append(" AND [ImpPeriodNum] = @ImpPeriodNum ");
				SqlParameter sqpara = new SqlParameter("@ImpPeriodNum",SqlDbType.Int,4){SqlValue=ImpPeriodNum.Value};
				listsqlParameter.Add(sqpara);
			}
			
			//学习班级ID
			if (StudyClassID!=null)
			{
				sqlwhere.Append(" AND [StudyClassID] = @StudyClassID ");
				SqlParameter sqpara = new SqlParameter("@StudyClassID",SqlDbType.UniqueIdentifier,16){SqlValue=StudyClassID.Value};
				listsqlParameter.Add(sqpara);
			}
			
			//学习班级学期号
			if (StudyClassPeriodNum!=null)
			{
				sqlwhere.Append(" AND [StudyClassPeriodNum] = @StudyClassPeriodNum ");
				SqlParameter sqpara = new SqlParameter("@StudyClassPeriodNum",SqlDbType.Int,4){SqlValue=StudyClassPeriodNum.Value};
				listsqlParameter.Add(sqpara);
			}
			
			//参数数组
			SqlParameter[] sqlParameterArray = listsqlParameter.ToArray();
			//实例化Helper
			var sqlHelper = DBConnection.GetSqlHelper(customerToken);
			//处理排序和分页信息
			string sbsql = SqlHelper_Extend.DoPageInfo(sqlHelper, sqlwhere, sqlParameterArray, pageInfo);
			//执行带参数的sql语句
			DataTable dtSource = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sbsql, sqlParameterArray,CommandType.Text);
			//转成list
			return TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData.DataTableToList<T>(dtSource);
		}

	}
}
