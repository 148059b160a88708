/*
 * Builds the data table behind a monthly training-plan ledger export. PrepareData loads every
 * implementation record for the token and year, narrows the list in memory with the filter
 * properties set on the instance, and projects each record into a row. Each row draws values from
 * the record's XML nodes and from separate lookups for costs, exams, people names and
 * implementation totals. It then applies the attribute filters, sorts, and writes one DataRow per
 * record into the inherited TableValue. The filter properties must be set before PrepareData runs,
 * because they are read only inside it.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanCost;
using TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using TortaVia.Office.Excel;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    /// <summary>
    ///  项目管理台账导出
    /// </summary>
    public class ExportPlanMonth : Export
    {
        /// <summary>
        /// Token值
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 机构ID
        /// </summary>
        public string CompanyId { get; set; }
        /// <summary>
        /// 班级名称
        /// </summary>
        public string SrchText { get; set; }
        /// <summary>
        /// 年份
        /// </summary>
        public int Yearinfo { get; set; }
        /// <summary>
        /// 机构类别
        /// </summary>
        public string ModelCode { get; set; }
        /// <summary>
        /// 项目级别
        /// </summary>
        public Guid LevelPlanId { get; set; }
        /// <summary>
        /// 申报单位审批状态
        /// </summary>
        public string ApplicationStatus { get; set; }
        /// <summary>
        /// 项目来源
        /// </summary>
        public string ProjectSource { get; set; }
        /// <summary>
        /// 月份
        /// </summary>
        public string MonthValue { get; set; }
        /// <summary>
        /// 计划ID
        /// </summary>
        public string ImpValueId { get; set; }
        /// <summary>
        /// 专业分类
        /// </summary>
        public string MajorType { get; set; }
        /// <summary>
        /// 授课形式
        /// </summary>
        public string TeachForm { get; set; }
        /// <summary>
        /// 培训形式
        /// </summary>
        public string TrainForm { get; set; }
        /// <summary>
        /// 培训类别
        /// </summary>
        public string TrainType { get; set; }
        /// <summary>
        /// 考核方式
        /// </summary>
        public string EvaluationMode { get; set; }

        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        /// <summary>
        /// SortField1s must name a property of the anonymous export row built in PrepareData, such
        /// as ClassName or ActualCost, because rows are ordered by GetPropertyValue with that name.
        /// SortType "descend" sorts descending, and any other value sorts ascending.
        /// </summary>
        public string SortField1s { get; set; }
        public string SortType { get; set; }
        /// <summary>
        /// 生成班次列表数据
        /// </summary>
        /// <returns>true:成功 false:失败</returns>
        protected override bool PrepareData()
        {
            // Column order here sets the column order of the export. The SetField calls below
            // address columns by these exact names, so renaming one here without renaming it there
            // breaks row filling.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("项目名称");
            TableValue.Columns.Add("机构属性");
            TableValue.Columns.Add("项目级别");
            TableValue.Columns.Add("申报单位");
            TableValue.Columns.Add("三支队伍");
            TableValue.Columns.Add("培训类别");
            TableValue.Columns.Add("专业分类");
            TableValue.Columns.Add("培训分类");
            TableValue.Columns.Add("培训方式");
            TableValue.Columns.Add("培训对象");
            TableValue.Columns.Add("培训目的");
            TableValue.Columns.Add("培训内容");

            TableValue.Columns.Add("计划办班月份");
            TableValue.Columns.Add("开班办班月份");
            TableValue.Columns.Add("项目负责人");
            TableValue.Columns.Add("实施负责人");
            TableValue.Columns.Add("联系电话");
            TableValue.Columns.Add("考试项目");

            TableValue.Columns.Add("计划培训人数");
            TableValue.Columns.Add("实际培训人数");
            TableValue.Columns.Add("计划课时数");
            TableValue.Columns.Add("实际课时数");
            TableValue.Columns.Add("计划费用数");
            TableValue.Columns.Add("实际费用数");
            TableValue.Columns.Add("项目来源");
            TableValue.Columns.Add("完成状态");
            string customerToken = CustomerToken;
            // Only the year and company narrow the database query. Every other filter below runs
            // in memory on the returned list.
            int? yearInfo = Yearinfo;
            int? monthInfo = null; string companyId = CompanyId;
            Guid? levelPlanId = null;
            int? moduleType = null; int? auditState = null; DateTime? dateBegin = null; DateTime? dateEnd = null; int? isAnalysis = null;
            var result = DetailAllInfo.GetImpList<DetailAllInfo.DetailAllInfoWithImp>(
                customerToken, yearInfo, null, monthInfo, companyId, levelPlanId, moduleType, auditState, dateBegin, dateEnd,
                isAnalysis);
            var searchList = result.ToList();
            if (!String.IsNullOrWhiteSpace(SrchText))
            {
                searchList = searchList.Where(
                    p => p.ClassName.Contains(SrchText)).ToList();
            }
            // A null ModelCode passes this check, so the filter then keeps only records whose
            // CompanyType is null.
            if (ModelCode != "-1" & ModelCode != "")
            {
                searchList = searchList.Where(
                    p => p.CompanyType == ModelCode).ToList();
            }
            if (LevelPlanId != Guid.Empty)
            {
                searchList = searchList.Where(
                    p => p.LevelPlanId == LevelPlanId).ToList();
            }
            // "已完成" maps to state 1 and "已取消" to state 3. "未完成", or any other text, keeps the
            // sentinel -10, which selects records whose state is neither 1 nor 3. The
            // completion-status column written later uses the same three-way split.
            if (ApplicationStatus != "所有" & ApplicationStatus != "")
            {
                int ImpAuditState = -10;
                switch (ApplicationStatus)
                {
                    case "已完成":
                        ImpAuditState = 1;
                        break;
                    case "未完成":
                        ImpAuditState = -10;
                        break;
                    case "已取消":
                        ImpAuditState = 3;
                        break;
                }
                if (ImpAuditState != -10)
                {
                    searchList = searchList.Where(
                        p => p.ImpAuditState == ImpAuditState).ToList();
                }
                else
                {
                    searchList = searchList.Where(
                        p => p.ImpAuditState != 1 && p.ImpAuditState != 3).ToList();
                }

            }
            // "原始填报" keeps records with no AMCType. Any other non-empty value except "所有" keeps
            // records that have an AMCType, whatever its code.
            if (ProjectSource != "所有" & ProjectSource != "")
            {
                if (ProjectSource == "原始填报")
                {
                    searchList = searchList.Where(
                        p => p.AMCType == null).ToList();
                }
                else
                {
                    searchList = searchList.Where(
                        p => p.AMCType != null).ToList();
                }

            }
            // MonthValue is a comma-separated list of month numbers. For example, "3,4" becomes
            // [3, 4] and keeps records with MonthInfo 3 or 4. int.Parse throws on any piece that
            // is not a whole number.
            if (MonthValue != "0" & MonthValue != "")
            {
                var s = MonthValue.Trim().Split(',');
                int[] monthValueTypeNum = Array.ConvertAll<string, int>(s, int.Parse);

                searchList = searchList.Where(
                    p => monthValueTypeNum.Contains(p.MonthInfo)).ToList();
            }
            if (!String.IsNullOrWhiteSpace(ImpValueId))
            {
                // The last character is removed before splitting, so the value is expected to end
                // with a separator. For example, "id1,id2," becomes "id1,id2". Each piece must
                // parse as a Guid, or the Guid constructor throws.
                ImpValueId = ImpValueId.Substring(0, ImpValueId.Length - 1);
                var sArray = ImpValueId.Trim().Split(',');
                var guidImpId = new Guid?[sArray.Length];
                for (int i = 0; i < sArray.Length; i++)
                {
                    guidImpId[i] = new Guid(sArray[i]);
                }
                searchList = searchList.Where(
                    p => guidImpId.Contains(p.ImpId)).ToList();
            }

            // Implementation totals are loaded once for the whole token and matched per row below.
            // The PMID column is matched against the plan record's ImpId, while the ImpId column
            // is stored as PId and not used for matching.
            var ImplementNumList =
                    (from t in DetailAllInfo.GetImplementNum(CustomerToken, null).AsEnumerable()
                     select new { States = t.Field<int>("AuditState"), ImpId = t.Field<Guid>("PMID"), PId = t.Field<Guid>("ImpId"), UnitId = t.Field<string>("HostUnitID"), CountClassHour = t.Field<decimal>("CountClassHour"), Cost = t.Field<decimal>("Cost"), PlanNum = t.Field<int>("planNum") }).ToList();

            // This query is deferred. The per-row cost, exam and people lookups run only when it
            // is enumerated, and each enumeration before a ToList materializes it runs them again.
            var exportRows = from t in searchList
                          select new

                          {
                              ImpId = t.ImpId,
                              ClassName = t.ClassName,
                              CompanyTypeString = t.CompanyTypeString,
                              LevelPlan = t.LevelPlan,
                              HostUnitName = t.HostUnitName,
                              MinCountTrainee = t.MinCountTrainee,
                              MaxCountTrainee = t.MaxCountTrainee,
                              PracticalTrainingNum = ImplementNumList.Where(p => p.ImpId == t.ImpId).Sum(p => p.PlanNum),
                              PlanClassHoursNum = t.CountClassHour * t.CountTerm,
                              ActualClassHours = ImplementNumList.Where(p => p.ImpId == t.ImpId).Sum(p => p.CountClassHour),
                              PlanningCostsNum = (decimal?)TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.RestsCost.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanCost.RestsCost>(CustomerToken, null, Yearinfo, (int)Model.Enums.MoudleId.PlanMonth, t.SrcID, null, null, null, null, 0, null, null, null, null, null).ToList().Sum(p => p.OneCost),
                              ActualCost = ImplementNumList.Where(p => p.ImpId == t.ImpId).Sum(p => p.Cost),
                              AMCType = t.AMCType,
                              ImpAuditState = t.ImpAuditState,
                              t.MonthInfo,
                              t.AddTime,
                              Three_Teams = t.GetValueByXmlNodeName("Three_Teams"),
                              TrainingCategory = t.GetValueByXmlNodeName("TrainingCategory"),
                              Major_Type = t.GetValueByXmlNodeName("Major_Type"),
                              Training_Class = t.GetValueByXmlNodeName("Training_Class"),
                              TrainingMethods = t.GetValueByXmlNodeName("TrainingMethods"),
                              Purpose = t.GetValueByXmlNodeName("Purpose"),
                              Content = t.GetValueByXmlNodeName("Content"),
                              ClassManagerId = t.GetValueByXmlNodeName("ClassManagerId"),
                              PlanChargerID = t.GetValueByXmlNodeName("PlanChargerID"),
                              Trainee = t.GetValueByXmlNodeName("Trainee"),
                              PlanTime = t.GetValueByXmlNodeName("PlanTime"),
                              ChargerPhone = t.GetValueByXmlNodeName("ChargerPhone"),
                              PlanChargerName = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(t.GetValueByXmlNodeName("PlanChargerID")) + "[" + t.GetValueByXmlNodeName("PlanChargerID") + "]",
                              ClassManagerName = TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(t.GetValueByXmlNodeName("ClassManagerId")) + "[" + t.GetValueByXmlNodeName("ClassManagerId") + "]",
                              //考试项目
                              ExamCount = TortaVia.NetTrmp.TrainPlan.BLL.Implement.Exam.Search<TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam>(CustomerToken, null, t.ImpId, null, null, null, null, null, 0, null, null, null, null, null).Count(),
                              TrainType = t.GetValueByXmlNodeName("TrainType"),
                              MajorType = t.GetValueByXmlNodeName("MajorType"),
                              TrainForm = t.GetValueByXmlNodeName("TrainForm"),
                              TeachForm = t.GetValueByXmlNodeName("TeachForm"),
                              EvaluationMode = t.GetValueByXmlNodeName("EvaluationMode")
                          };

            //专业分类
            if (!string.IsNullOrWhiteSpace(MajorType))
            {
                // These filters compare the exact text of XML node values, so they can only run
                // after the projection. Each ToList materializes the rows at that point.
                exportRows = exportRows.Where(p => p.MajorType == MajorType).ToList();
            }

            //授课形式
            if (!string.IsNullOrWhiteSpace(TeachForm))
            {
                exportRows = exportRows.Where(p => p.TeachForm == TeachForm).ToList();
            }

            //培训形式
            if (!string.IsNullOrWhiteSpace(TrainForm))
            {
                exportRows = exportRows.Where(p => p.TrainForm == TrainForm).ToList();
            }

            //培训类别
            if (!string.IsNullOrWhiteSpace(TrainType))
            {
                exportRows = exportRows.Where(p => p.TrainType == TrainType).ToList();
            }

            //考核方式
            if (!string.IsNullOrWhiteSpace(EvaluationMode))
            {
                exportRows = exportRows.Where(p => p.EvaluationMode == EvaluationMode).ToList();

            }

            int pages = exportRows.ToList().Count;
            if (SortType == "descend")
            {
                // Sorting runs after every filter. A SortField1s that matches no row property
                // yields whatever GetPropertyValue returns for an unknown name.
                exportRows = exportRows.OrderByDescending(r => r.GetPropertyValue(SortField1s)).ToList();
            }
            else
            {
                exportRows = exportRows.OrderBy(r => r.GetPropertyValue(SortField1s)).ToList();
            }
            if (exportRows != null)
            {
                // The counter gives a 1-based sequence number in the final sorted order, not in
                // the order the records were loaded.
                int i = 0;
                foreach (var item in exportRows)
                {
                    i++;
                    var row = TableValue.NewRow();

                    string settype = "";
                    // Records without an AMCType are labelled as original submissions. A code
                    // outside M, A, C and Cs is shown as "未知".
                    if (!String.IsNullOrWhiteSpace(item.AMCType))
                    {
                        switch (item.AMCType)
                        {
                            case "M":
                                settype = "填报后变更";
                                break;
                            case "A":
                                settype = "增补计划";
                                break;
                            case "C":
                                settype = "计划取消";
                                break;
                            case "Cs":
                                settype = "机关处室填报";
                                break;
                            default:
                                settype = "未知";
                                break;
                        }
                    }
                    else
                    {
                        settype = "原始填报";
                    }
                    string status = "";
                    if (item.ImpAuditState == 1)
                    {
                        status = "已完成";
                    }
                    if (item.ImpAuditState == 3)
                    {
                        status = "已取消";
                    }
                    // States 1 and 3 get their own labels, and every other state, including
                    // negative ones, is shown as not completed. This mirrors the ApplicationStatus
                    // filter above.
                    if (item.ImpAuditState != 1 && item.ImpAuditState != 3)
                    {
                        status = "未完成";
                    }

                    row.SetField<int>("序号", i);
                    row.SetField<string>("项目名称", item.ClassName);
                    row.SetField<string>("机构属性", item.CompanyTypeString);
                    row.SetField<string>("项目级别", item.LevelPlan);
                    row.SetField<string>("申报单位", item.HostUnitName);

                    row.SetField<string>("三支队伍", item.Three_Teams);
                    row.SetField<string>("培训类别", item.TrainingCategory);
                    row.SetField<string>("专业分类", item.Major_Type);
                    row.SetField<string>("培训分类", item.Training_Class);
                    row.SetField<string>("培训方式", item.TrainingMethods);
                    row.SetField<string>("培训对象", item.Trainee);
                    row.SetField<string>("培训目的", item.Purpose);
                    row.SetField<string>("培训内容", item.Content);

                    row.SetField<string>("计划办班月份", item.PlanTime);
                    // MonthInfo is written with the month suffix, so 5 becomes "5月".
                    row.SetField<string>("开班办班月份", item.MonthInfo + "月");
                    row.SetField<string>("项目负责人", item.PlanChargerName);
                    row.SetField<string>("实施负责人", item.ClassManagerName);
                    row.SetField<string>("联系电话", item.ChargerPhone);
                    row.SetField<int>("考试项目", item.ExamCount);

                    // The planned trainee count uses MaxCountTrainee, and MinCountTrainee is not
                    // exported.
                    row.SetField<int>("计划培训人数", item.MaxCountTrainee);
                    row.SetField<int>("实际培训人数", item.PracticalTrainingNum);
                    row.SetField<decimal>("计划课时数", item.PlanClassHoursNum);
                    row.SetField<decimal>("实际课时数", item.ActualClassHours);
                    row.SetField<decimal?>("计划费用数", item.PlanningCostsNum);
                    row.SetField<decimal>("实际费用数", item.ActualCost);
                    row.SetField<string>("项目来源", settype);
                    row.SetField<string>("完成状态", status);
                    this.TableValue.Rows.Add(row);
                }
            }
            // The method returns true whenever it finishes, even when no rows pass the filters.
            // Parse errors and lookup errors surface as exceptions, not as false.
            return true;
        }

    }
}
