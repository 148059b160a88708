/*
 * Builds the data table for an Excel export of per-teacher teaching totals. PrepareData defines
 * six columns and turns the optional date strings into nullable bounds. It queries
 * Inner.GetTeacherNameNew with the flag false and, for a selected level, again with true, then
 * concatenates both result sets. After that it filters the merged rows by teacher name and writes
 * them as numbered rows. The public properties carry the filters and must be set before
 * PrepareData runs.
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
	/// 教师授课统计--导出教师名称汇总
	/// </summary>
	public class ExportTeacherName : TortaVia.Office.Excel.Export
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
		/// <summary>
		/// 师资类型
		/// </summary>
		public Guid? TeacherTypeId { get; set; }

		/// <summary>
		/// 教师类型
		/// </summary>
		public int employmentType { get; set; }
		/// <summary>
		/// Fills TableValue and returns true once the loop ends; an empty result still leaves a
		/// table with its six header columns.
		/// </summary>
		protected override bool PrepareData()
		{
			this.TableValue = new DataTable();
			this.TableValue.Columns.Add("序号");
			this.TableValue.Columns.Add("教师名称");
			this.TableValue.Columns.Add("教师类型");
			this.TableValue.Columns.Add("授课课时");
			this.TableValue.Columns.Add("授课费用");
			this.TableValue.Columns.Add("授课次数");

			DateTime? beginTime = null;
			DateTime? endTime = null;
			DateTime beginValue;
			// A blank or unparsable BeginTime leaves beginTime null, so no lower date bound is passed
			// on; EndTime below works the same way.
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

			// Each result row is projected to id, name, class hours, cost and teach count; the
			// Field calls expect string, decimal and int columns under exactly these names.
			var list = (from t in TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Inner.GetTeacherNameNew(this.CustomerToken, null, this.StatisticsType, this.TeacherType, this.CompanyId, beginTime, endTime, null, this.SelectedLevelId, false, this.ThreeMembers, this.PersonnelLevel, this.Job, this.TeacherTypeId, this.employmentType).AsEnumerable()
					select new { TeacherId = t.Field<string>("TeacherId"), TeacherName = t.Field<string>("TeacherName"), CountClassHour = t.Field<decimal>("CountClassHour"), Cost = t.Field<decimal>("Cost"), TeachNum = t.Field<int>("TeachNum") }).ToList();


			// The second query differs from the first only in its boolean argument true; it runs
			// for any SelectedLevelId other than Guid.Empty, and its rows are appended after the
			// first set, so a teacher found by both appears twice.
			if (this.SelectedLevelId != Guid.Empty)
			{
				var collection = (from t in TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Inner.GetTeacherNameNew(this.CustomerToken, null, this.StatisticsType, this.TeacherType, this.CompanyId, beginTime, endTime, null, this.SelectedLevelId, true, this.ThreeMembers, this.PersonnelLevel, this.Job, this.TeacherTypeId, this.employmentType).AsEnumerable()
                                                                              select new { TeacherId = t.Field<string>("TeacherId"), TeacherName = t.Field<string>("TeacherName"), CountClassHour = t.Field<decimal>("CountClassHour"), Cost = t.Field<decimal>("Cost"), TeachNum = t.Field<int>("TeachNum") }).ToList();
				list.AddRange(collection);
			}
			// The name filter runs after merging and uses string.Contains, which compares
			// ordinally and is case-sensitive.
			if (!string.IsNullOrWhiteSpace(this.SrchText))
			{
				list = (from p in list
						where p.TeacherName.Contains(this.SrchText)
						select p).ToList();
			}
			if (list != null)
			{
				int num = 0;
				foreach (var item in list)
				{
					// Numbering counts over the already filtered list, so 序号 runs 1 to n without
					// gaps.
					num++;
					DataRow dataRow = this.TableValue.NewRow();
					dataRow.SetField<int>("序号", num);
					// The name cell carries the id in brackets: a teacher named T1 with id 42
					// shows as "T1[42]".
					dataRow.SetField<string>("教师名称", item.TeacherName+"["+ item.TeacherId + "]");
					// Any id that parses as a Guid is labeled "外聘"; every other id, such as a
					// plain number, is labeled "内聘".
					if (Guid.TryParse(item.TeacherId, out _))
					{
						dataRow.SetField<string>("教师类型", "外聘");
					}
					else
					{
						dataRow.SetField<string>("教师类型", "内聘");
					}
					dataRow.SetField<decimal>("授课课时", item.CountClassHour);
					dataRow.SetField<decimal>("授课费用", item.Cost);
					dataRow.SetField<int>("授课次数", item.TeachNum);
					this.TableValue.Rows.Add(dataRow);
				}
			}
			return true;
		}
	}
}
