/*
 * Builds the data table for an Excel export of teaching totals grouped by date. PrepareData
 * defines four columns and parses the optional date range. It then queries
 * Inner.GetTeacherDataTimeNew with the flag false and, when a level id is set, again with true. It
 * appends the second result to the first, keeps rows whose date text contains the search text, and
 * writes them as numbered rows. The properties hold the filters and must be set before PrepareData
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model = TortaVia.NetTrmp.TrainPlan.Model;
using DAL = TortaVia.NetTrmp.TrainPlan.IDAL;
namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.ExportNew
{
	/// <summary>
	/// 教师授课统计--导出年度授课统计
	/// </summary>
	public class ExportTime : TortaVia.Office.Excel.Export
	{
		public string CustomerToken
		{
			get;
			set;
		}

		public string CompanyId
		{
			get;
			set;
		}

		public string SrchText
		{
			get;
			set;
		}

		public string BeginTime
		{
			get;
			set;
		}

		public string EndTime
		{
			get;
			set;
		}

		public string StatisticsType
		{
			get;
			set;
		}

		public int TeacherType
		{
			get;
			set;
		}

		public int YearInfo
		{
			get;
			set;
		}

		/// <summary>
		/// 层级ID
		/// </summary>
		public System.Guid? SelectedLevelId { get; set; }

		public string ThreeMembers { get; set; }

		public string PersonnelLevel { get; set; }

		public string Job { get; set; }

		public Guid? teacherTypeId { get; set; }
		/// <summary>
		/// 教师类型
		/// </summary>
		public int employmentType { get; set; }

		/// <summary>
		/// Fills TableValue and returns true once the loop ends; with no rows the table still has
		/// its four header columns.
		/// </summary>
		protected override bool PrepareData()
		{
			this.TableValue = new DataTable();
			this.TableValue.Columns.Add("序号");
			this.TableValue.Columns.Add("日期");
			this.TableValue.Columns.Add("授课课时");
			this.TableValue.Columns.Add("授课费用");

			DateTime? beginTime = null;
			DateTime? endTime = null;
			DateTime beginValue;
			// A blank or unparsable BeginTime leaves beginTime null, so the range is left open on that
			// side; EndTime is handled the same way.
			if (!string.IsNullOrWhiteSpace(this.BeginTime))
			{
				if (DateTime.TryParse(this.BeginTime, out beginValue))
				{
					beginTime = beginValue;
				}
			}
			DateTime endValue;
			if (!string.IsNullOrWhiteSpace(this.EndTime))
			{
				if (DateTime.TryParse(this.EndTime, out endValue))
				{
					endTime = endValue;
				}
			}
			// Each row keeps CreateTime as the string the query returns, plus decimal class hours
			// and cost; the Field calls need these column names and types.
			var list = (from t in TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Inner.GetTeacherDataTimeNew(this.CustomerToken, null, this.StatisticsType, this.TeacherType, this.CompanyId, beginTime, endTime, null, this.SelectedLevelId, false, this.ThreeMembers, this.PersonnelLevel, this.Job,this.teacherTypeId,this.employmentType).AsEnumerable()
					select new { CreateTime = t.Field<string>("CreateTime"), CountClassHour = t.Field<decimal>("CountClassHour"), Cost = t.Field<decimal>("Cost") }).ToList();

			// The second query runs whenever SelectedLevelId has a value, passes true, and passes
			// null where the first passes ThreeMembers; its rows follow the first set's rows.
			if (this.SelectedLevelId != null)
			{
				var collection = (from t in TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Inner.GetTeacherDataTimeNew(this.CustomerToken, null, this.StatisticsType, this.TeacherType, this.CompanyId, beginTime, endTime, null, this.SelectedLevelId, true, null, this.PersonnelLevel, this.Job,this.teacherTypeId,this.employmentType).AsEnumerable()
                                                                 select new { CreateTime = t.Field<string>("CreateTime"), CountClassHour = t.Field<decimal>("CountClassHour"), Cost = t.Field<decimal>("Cost") }).ToList();
				list.AddRange(collection);
			}
			// The search text is matched as an ordinal, case-sensitive substring of the CreateTime
			// string, after both result sets have been merged.
			if (!string.IsNullOrWhiteSpace(this.SrchText))
			{
				list = (from p in list
						where p.CreateTime.Contains(this.SrchText)
						select p).ToList();
			}
			if (list != null)
			{
				int num = 0;
				foreach (var item in list)
				{
					// Row numbers count only rows that survived the filter, so 序号 runs from 1 with
					// no gaps.
					num++;
					DataRow dataRow = this.TableValue.NewRow();
					dataRow.SetField<int>("序号", num);
					dataRow.SetField<string>("日期", item.CreateTime);
					dataRow.SetField<decimal>("授课课时", item.CountClassHour);
					dataRow.SetField<decimal>("授课费用", item.Cost);
					this.TableValue.Rows.Add(dataRow);
				}
			}
			return true;
		}
	}
}
