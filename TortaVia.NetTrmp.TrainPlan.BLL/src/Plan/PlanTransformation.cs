/*
 * Checks an imported Excel sheet of training-plan rows and turns each row into a
 * TransformationInfo. GetColomns returns the expected headers, which depend on planType. CheckData
 * runs the base checks, rejects an empty sheet, trims every cell and resolves the host and
 * undertaking unit cells to a company ID and name. The converted rows accumulate in
 * addTransformationList.
 */
using NPOI.SS.Formula;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOut;
using TortaVia.Utility;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.Evaluation.Model;
using Company = TortaVia.NetTrmp.Common.BLL.Company;
using CompanyModel = TortaVia.NetTrmp.Common.Model.Company;
using TrainOutEmpInfo = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
	public class PlanTransformation : TrainPlan.BLL.TraMSImportBase
	{
		/// <summary>
		/// One converted sheet row; each field holds trimmed cell text, except that the unit IDs
		/// and names are replaced by resolved company values.
		/// </summary>
		public class TransformationInfo
		{
			public string UnplannedReasons { get; set; }

			public string ClassName { get; set; }

			public string Trainee { get; set; }

			public string CountTrainee { get; set; }

			public string PlanTime { get; set; }

			public string CountTerm { get; set; }

			public string CountClassHour { get; set; }

			public string HostUnitId { get; set; }

			public string HostUnitName { get; set; }

			public string UndertakeId { get; set; }

			public string UndertakeName { get; set; }

			public string ProfessionalTypes { get; set; }

			public string BusinessType { get; set; }

			public string TrainingCategorys { get; set; }

			public string FormType { get; set; }

			public string Content { get; set; }

			public string Remarks { get; set; }
		}

		/// <summary>
		/// CheckData appends one entry per sheet row and never clears this list.
		/// </summary>
		public List<TransformationInfo> addTransformationList = new List<TransformationInfo>();

		/// <summary>
		/// A value of 0 selects the in-plan column set; any other value adds the unplanned-reason
		/// column in front.
		/// </summary>
		public int planType { get; set; }

		protected override string[] GetColomns()
		{
			if (planType == 0)
			{
				return new string[] { "培训项目名称", "培训对象", "总培训人次", "培训时间", "培训期数", "总学时", "主办单位", "主办单位名称", "承办单位", "承办单位名称", "专业类型", "人员类别", "培训类别", "重点项目", "培训内容", "备注" };
			}else
			{
				// Same 16 headers as above with the unplanned-reason column first, 17 in all.
				return new string[] { "计划外原因", "培训项目名称", "培训对象", "总培训人次", "培训时间", "培训期数", "总学时", "主办单位", "主办单位名称", "承办单位", "承办单位名称", "专业类型", "人员类别", "培训类别", "重点项目", "培训内容", "备注" };
			}
		}

		protected override bool CheckData()
		{
			// Base validation runs first; if it fails, no rows are read or resolved.
			if (!base.CheckData())
			{
				return false;
			}
			// An empty sheet is reported with code -2 and stops the check before any company
			// lookups.
			if (base.DataInExcel.Rows.Count <= 0)
			{
				ShowError(-2, "未找到要转换的数据！");
				return false;
			}

			int lineNum = 1;
			foreach (DataRow row in base.DataInExcel.Rows)
			{
				lineNum++;
				TrainOutEmpInfo model = new TrainOutEmpInfo();
				string UnplannedReasons = "";
				// Only type 1 reads the unplanned-reason column; for any other type the field
				// stays empty even though GetColomns lists the column for every nonzero type.
				if (planType == 1)
				{
					UnplannedReasons = row["计划外原因"].ToString().Trim();
				}
				string ClassName = row["培训项目名称"].ToString().Trim();
				string Trainee = row["培训对象"].ToString().Trim();
				string CountTrainee = row["总培训人次"].ToString().Trim();
				string PlanTime = row["培训时间"].ToString().Trim();
				string CountTerm = row["培训期数"].ToString().Trim();
				string CountClassHour = row["总学时"].ToString().Trim();
				string HostUnitId = row["主办单位"].ToString().Trim();
				string HostUnitName = row["主办单位名称"].ToString().Trim();
				string UndertakeId = row["承办单位"].ToString().Trim();
				string UndertakeName = row["承办单位名称"].ToString().Trim();
				string ProfessionalTypes = row["专业类型"].ToString().Trim();
				string BusinessType = row["人员类别"].ToString().Trim();
				string TrainingCategorys = row["培训类别"].ToString().Trim();
				string FormType = row["重点项目"].ToString().Trim();
				string Content = row["培训内容"].ToString().Trim();
				string Remarks = row["备注"].ToString().Trim();


				// Resolves the host unit in three steps. First, a company Search is run with the
				// cell value and the first match's ID and name are taken. If that finds nothing,
				// Company.GetModel looks the value up directly. If both fail, the ID and name are
				// both set to a not-found message, so the row still shows up, marked as wrong,
				// instead of stopping the import. A blank cell skips resolution and keeps the name
				// from the sheet.
				if (!string.IsNullOrWhiteSpace(HostUnitId))
				{
					List<CompanyModel> hostUnit = Company.Search<CompanyModel>(null, null, null, null, HostUnitId, null, 1);
					if (hostUnit.Count > 0)
					{
						HostUnitId = hostUnit[0].ID;
						HostUnitName = hostUnit[0].Name;
					}
					else
					{
						CompanyModel hostUnitById = Company.GetModel(HostUnitId);
						if (hostUnitById != null)
						{
							HostUnitId = hostUnitById.ID;
							HostUnitName = hostUnitById.Name;
						}
						else
						{
							HostUnitId = "ID未找到，请确认数据是否正确";
							HostUnitName = "ID未找到，请确认数据是否正确";
						}
					}
				}

				// Same three-step resolution for the undertaking unit, with the same not-found
				// fallback.
				if (!string.IsNullOrWhiteSpace(UndertakeId))
				{
					List<CompanyModel> undertakeUnit = Company.Search<CompanyModel>(null, null, null, null, UndertakeId, null, 1);
					if (undertakeUnit.Count > 0)
					{
						UndertakeId = undertakeUnit[0].ID;
						UndertakeName = undertakeUnit[0].Name;
					}
					else
					{
						CompanyModel undertakeUnitById = Company.GetModel(UndertakeId);
						if (undertakeUnitById != null)
						{
							UndertakeId = undertakeUnitById.ID;
							UndertakeName = undertakeUnitById.Name;
						}
						else
						{
							UndertakeId = "ID未找到，请确认数据是否正确";
							UndertakeName = "ID未找到，请确认数据是否正确";
						}
					}
				}

				// Every row is added, including rows whose unit lookups failed.
				TransformationInfo dr = new TransformationInfo();
				dr.UnplannedReasons = UnplannedReasons;
				dr.ClassName = ClassName;
				dr.Trainee = Trainee;
				dr.CountTrainee = CountTrainee;
				dr.PlanTime = PlanTime;
				dr.CountTerm = CountTerm;
				dr.CountClassHour = CountClassHour;
				dr.HostUnitId = HostUnitId;
				dr.HostUnitName = HostUnitName;
				dr.UndertakeId = UndertakeId;
				dr.UndertakeName = UndertakeName;
				dr.ProfessionalTypes = ProfessionalTypes; 
				dr.BusinessType = BusinessType;
				dr.TrainingCategorys = TrainingCategorys;
				// The key-project value from the sheet is stored as read.
				dr.FormType = FormType;
				dr.Content = Content;
				dr.Remarks = Remarks;
				addTransformationList.Add(dr);
			}
				// Converted rows stay in the list either way; the result only reports whether the
				// base class recorded any errors.
				return base.Errors.Count == 0;

		}

		protected override bool SavaData()
		{
			
			return true;
		}


	}
}
