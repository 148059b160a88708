/*
 * Stores and reads the dated time ranges of a yearly plan detail in the tdTraMS_PlanYearTimes
 * table, with the database chosen per call by customerToken through DBConnection.GetSqlHelper.
 * Add, Update and AddPlanyearTimes all build their parameters with GetModelPara, so the static
 * insert SQL and that parameter array must stay in step. AddPlanyearTimes splits a detail's
 * PlanTime text into period labels, turns each label into a begin and end date with GetTimes, and
 * sends one delete plus one insert per label to ExeMulitSqlWithTrans. Search builds a filtered
 * query and hands it to DoPageInfo before running it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
	/// <summary>
	///数据访问类:
	/// </summary>
	public class PlanYearTimes:IPlanYearTimes
	{ 
		/// <summary>
		/// Shared by Add and AddPlanyearTimes; its parameter names must match those created in
		/// GetModelPara.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_PlanYearTimes]([PlanYearTimeId],[PlanYearDetailId],[StartTime],[EndTime]) values (@PlanYearTimeId,@PlanYearDetailId,@StartTime,@EndTime)";
		public static readonly string updatesql = "update [tdTraMS_PlanYearTimes] set [PlanYearDetailId]=@PlanYearDetailId,[StartTime]=@StartTime,[EndTime]=@EndTime WHERE [PlanYearTimeId]=@PlanYearTimeId";

        /// <summary>
        /// Builds the four parameters used by both insertsql and updatesql, so one array serves
        /// either statement.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes model)
        {
            SqlParameter [] paras  = new SqlParameter[] {				
						  new SqlParameter("@PlanYearTimeId", SqlDbType.UniqueIdentifier)
						 ,new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier)
						 ,new SqlParameter("@StartTime", SqlDbType.DateTime)
						 ,new SqlParameter("@EndTime", SqlDbType.DateTime) 
};

            paras[0].SqlValue = model.PlanYearTimeId;
            paras[1].SqlValue = model.PlanYearDetailId;
            // A StartTime or EndTime with no value is written as DBNull, so the column is stored
            // as SQL NULL.
            paras[2].SqlValue = model.StartTime.HasValue ? (object)model.StartTime.Value : DBNull.Value;
            paras[3].SqlValue = model.EndTime.HasValue ? (object)model.EndTime.Value : DBNull.Value;

            return paras;
        }
		#region  BasicMethod
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes model)
		{
            // True only when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes model)
		{
            // An id that matches no row affects zero rows, so this returns false instead of
            // throwing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid PlanYearTimeId)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("DELETE FROM [tdTraMS_PlanYearTimes] ");
			strSql.Append(" WHERE  [PlanYearTimeId]=@PlanYearTimeId ");
			SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@PlanYearTimeId", SqlDbType.UniqueIdentifier){ SqlValue = PlanYearTimeId }};
              // True when at least one row with this id was deleted; a missing id gives false.
              return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters) > 0;
		}

		/// <summary>
		/// 查找数据
		/// </summary>
		public List<T> Search<T>(string customerToken,Guid? PlanYearTimeId,Guid? PlanYearDetailId,DateTime? StartTime,DateTime? EndTime,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes, new()
		{
			StringBuilder strSql=new StringBuilder();
			List<SqlParameter> paras=new List<SqlParameter>();
            // WHERE 1=1 lets every optional filter below start with AND, whichever of them are
            // present.
            strSql.Append("SELECT * FROM [tdTraMS_PlanYearTimes] WHERE 1=1 ");
			if(PlanYearTimeId.HasValue)
			{
				strSql.Append(" AND [PlanYearTimeId] = @PlanYearTimeId ");
				SqlParameter sp=new SqlParameter("@PlanYearTimeId", SqlDbType.UniqueIdentifier,16)
				{
					 SqlValue=PlanYearTimeId.Value
				};
				paras.Add(sp);
			}
			if(PlanYearDetailId.HasValue)
			{
				strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
				SqlParameter sp=new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier,16)
				{
					 SqlValue=PlanYearDetailId.Value
				};
				paras.Add(sp);
			}
			if(StartTime.HasValue)
			{
				// Dates are matched exactly, not as a range, so a filter finds only rows with
				// exactly this value.
				strSql.Append(" AND [StartTime] = @StartTime ");
				SqlParameter sp=new SqlParameter("@StartTime", SqlDbType.DateTime)
				{
					 SqlValue=StartTime.Value
				};
				paras.Add(sp);
			}
			if(EndTime.HasValue)
			{
				strSql.Append(" AND [EndTime] = @EndTime ");
				SqlParameter sp=new SqlParameter("@EndTime", SqlDbType.DateTime)
				{
					 SqlValue=EndTime.Value
				};
				paras.Add(sp);
			}
			SqlParameter[] pms = paras.ToArray();

            // The same parameter array goes to DoPageInfo and ExecuteDataTable, so the SQL it
            // returns must use the same parameter names.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, pms, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, pms);
			return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes.DataTableToList<T>(dt);
		}
		#endregion  BasicMethod

		public bool AddPlanyearTimes(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearDetail planyear_detail_model)
		{
			List<string> sqllist = new List<string>();
			List<SqlParameter[]> paraslist = new List<SqlParameter[]>();
			// The delete runs before the inserts so the detail's old time rows are replaced rather
			// than added to.
			sqllist.Add("delete from tdTraMS_PlanyearTimes where PlanYearDetailId=@PYDID");
			paraslist.Add(new SqlParameter[]{new SqlParameter("@PYDID",planyear_detail_model.PlanYearDetailId)});
			// Splits on '|' with no trimming, so "一季度|7月" yields two labels while " 7月" matches no
			// case and falls to the whole-year default. An empty PlanTime gives one empty label
			// and so one whole-year row; PlanTime must not be null.
			string [] planTimes = planyear_detail_model.PlanTime.Split(new char[]{'|'});
			
			foreach (var planTime in planTimes)
			{
				// Each SQL string is added with its parameter array at the same step, so sqllist
				// and paraslist stay aligned by index.
				sqllist.Add(insertsql);
				TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes model = new TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearTimes();
				DateTime dateBegin, dateEnd;
				// With YearInfo 2024 and the label "7月", this gives 2024-07-01 to 2024-07-31.
				GetTimes(planyear_detail_model.YearInfo, planTime, out dateBegin, out dateEnd);

				model.PlanYearTimeId = Guid.NewGuid();
				model.PlanYearDetailId = planyear_detail_model.PlanYearDetailId;
				model.StartTime = dateBegin;
				model.EndTime = dateEnd;

				paraslist.Add(GetModelPara(model));
			}

            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqllist, paraslist);

		}

		/// <summary>
		/// Maps a month or quarter label, written with either Arabic or Chinese numerals, to the
		/// first and last day of that period in iYear; end dates are at midnight, the start of the
		/// last day.
		/// </summary>
		internal static void GetTimes(int iYear, string sPlanTime, out DateTime dateBegin, out DateTime dateEnd)
		{
			// Every case, the default included, overwrites these initial values.
			DateTime dateTimeBegin = DateTime.Now;
			DateTime dateTimeEnd = DateTime.Now;

			switch (sPlanTime)
			{
				case "1月":
				case "一月":
					dateTimeBegin = new DateTime(iYear, 1, 1);
					dateTimeEnd = new DateTime(iYear, 1, 31);
					break;
				case "2月":
				case "二月":
					// February's length depends on the year: 29 days for 2024, 28 for 2023.
					int iDays = DateTime.DaysInMonth(iYear, 2);
					dateTimeBegin = new DateTime(iYear, 2, 1);
					dateTimeEnd = new DateTime(iYear, 2, iDays);
					break;
				case "3月":
				case "三月":
					dateTimeBegin = new DateTime(iYear, 3, 1);
					dateTimeEnd = new DateTime(iYear, 3, 31);
					break;
				case "4月":
				case "四月":
					dateTimeBegin = new DateTime(iYear, 4, 1);
					dateTimeEnd = new DateTime(iYear, 4, 30);
					break;
				case "5月":
				case "五月":
					dateTimeBegin = new DateTime(iYear, 5, 1);
					dateTimeEnd = new DateTime(iYear, 5, 31);
					break;
				case "6月":
				case "六月":
					dateTimeBegin = new DateTime(iYear, 6, 1);
					dateTimeEnd = new DateTime(iYear, 6, 30);
					break;
				case "7月":
				case "七月":
					dateTimeBegin = new DateTime(iYear, 7, 1);
					dateTimeEnd = new DateTime(iYear, 7, 31);
					break;
				case "8月":
				case "八月":
					dateTimeBegin = new DateTime(iYear, 8, 1);
					dateTimeEnd = new DateTime(iYear, 8, 31);
					break;
				case "9月":
				case "九月":
					dateTimeBegin = new DateTime(iYear, 9, 1);
					dateTimeEnd = new DateTime(iYear, 9, 30);
					break;
				case "10月":
				case "十月":
					dateTimeBegin = new DateTime(iYear, 10, 1);
					dateTimeEnd = new DateTime(iYear, 10, 31);
					break;
				case "11月":
				case "十一月":
					dateTimeBegin = new DateTime(iYear, 11, 1);
					dateTimeEnd = new DateTime(iYear, 11, 30);
					break;
				case "12月":
				case "十二月":
					dateTimeBegin = new DateTime(iYear, 12, 1);
					dateTimeEnd = new DateTime(iYear, 12, 31);
					break;
				// Each quarter accepts four spellings, with or without 第 and with Arabic or
				// Chinese numerals.
				case "第一季度":
				case "第1季度":
				case "1季度":
				case "一季度":
					dateTimeBegin = new DateTime(iYear, 1, 1);
					dateTimeEnd = new DateTime(iYear, 3, 31);
					break;
				case "第二季度":
				case "第2季度":
				case "2季度":
				case "二季度":
					dateTimeBegin = new DateTime(iYear, 4, 1);
					dateTimeEnd = new DateTime(iYear, 6, 30);
					break;
				case "第三季度":
				case "第3季度":
				case "3季度":
				case "三季度":
					dateTimeBegin = new DateTime(iYear, 7, 1);
					dateTimeEnd = new DateTime(iYear, 9, 30);
					break;
				case "第四季度":
				case "第4季度":
				case "4季度":
				case "四季度":
					dateTimeBegin = new DateTime(iYear, 10, 1);
					dateTimeEnd = new DateTime(iYear, 12, 31);
					break;


				// Any label not listed above covers the whole year, January 1 to December 31.
				default:
					dateTimeBegin = new DateTime(iYear, 1, 1);
					dateTimeEnd = new DateTime(iYear, 12, 31);
					break;
			}
			dateBegin = dateTimeBegin;
			dateEnd = dateTimeEnd;
		}
	}
}
