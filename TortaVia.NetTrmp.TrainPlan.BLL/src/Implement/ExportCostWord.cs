/*
 * Builds a cost-approval Word document for one training plan detail from a .doc template.
 * ExportCost gathers the plan header, the attendance counts, the actual costs, the budgeted costs
 * and a per-course lecturer table, each through the shared IPlanDetail data object. It turns them
 * into two parallel arrays of merge-field names and values and hands these, with the table, to
 * Export. Export fills a copy of the template through AsposeWordHelper and returns the saved
 * file's path relative to the application base directory. The cost methods sum rows into numbered
 * buckets by matching a TypeName column against fixed category names.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using Company = TortaVia.NetTrmp.Common.BLL.Company;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    public class ExportCostWord
    {
        /// <summary>
        /// One data-access instance shared by all static methods here.
        /// </summary>
        private static readonly IPlanDetail dal = DataAccess.CreatDalInstace<IPlanDetail>();
        
        /// <summary>
        /// Carrier for the three summaries used in ExportCost. GetImpCount fills only the counts,
        /// GetImpCost only the Actual fields and GetProgramCost only the Budget fields, so any
        /// field a method does not set stays 0 or null. Bucket 2 is 教材 on the actual side but 耗材 on
        /// the budget side.
        /// </summary>
        public class ExportWord {
            /// <summary>
            /// 实际人数
            /// </summary>
            public int StudentCount { get; set; }
            /// <summary>
            /// 培训期数
            /// </summary>
            public int CountTerm { get; set; }
            /// <summary>
            /// 培训学时
            /// </summary>
            public decimal? CountClassHour { get; set; }
            /// <summary>
            /// 课程类型
            /// </summary>
            public int Type { get; set; }
            /// <summary>
            /// 课酬
            /// </summary>
            public decimal Actual1 { get; set; }
            /// <summary>
            /// 教材
            /// </summary>
            public decimal Actual2 { get; set; }
            /// <summary>
            /// 评审
            /// </summary>
            public decimal Actual3 { get; set; }
            /// <summary>
            /// 命题审卷
            /// </summary>
            public decimal Actual4 { get; set; }
            /// <summary>
            /// 阅卷
            /// </summary>
            public decimal Actual5 { get; set; }
            /// <summary>
            /// 监考
            /// </summary>
            public decimal Actual6 { get; set; }
            /// <summary>
            /// 讲义编印
            /// </summary>
            public decimal Actual7 { get; set; }
            /// <summary>
            /// 会务费
            /// </summary>
            public decimal Actual8 { get; set; }
            /// <summary>
            /// 办班用品
            /// </summary>
            public decimal Actual9 { get; set; }
            /// <summary>
            /// 总计
            /// </summary>
            public decimal TotalActual { get; set; }


            /// <summary>
            /// 课酬
            /// </summary>
            public decimal Budget1 { get; set; }
            /// <summary>
            /// 耗材
            /// </summary>
            public decimal Budget2 { get; set; }
            /// <summary>
            /// 评审
            /// </summary>
            public decimal Budget3 { get; set; }
            /// <summary>
            /// 命题审卷
            /// </summary>
            public decimal Budget4 { get; set; }
            /// <summary>
            /// 阅卷
            /// </summary>
            public decimal Budget5 { get; set; }
            /// <summary>
            /// 监考
            /// </summary>
            public decimal Budget6 { get; set; }
            /// <summary>
            /// 讲义编印
            /// </summary>
            public decimal Budget7 { get; set; }
            /// <summary>
            /// 会务费
            /// </summary>
            public decimal Budget8 { get; set; }
            /// <summary>
            /// 办班用品
            /// </summary>
            public decimal Budget9 { get; set; }
            /// <summary>
            /// 总计
            /// </summary>
            public decimal TotalBudget { get; set; }
        }

        public static string ExportCost(string CustomerToken, Guid? planId)
        {
            string TemplateName = "AQCostA.doc";
            PlanDetail planDetail = GetPlanInfo(CustomerToken, planId);
            var customerToken = CustomerToken;
            // Search filtered by PlanDetailId; its IDs, not just the single planId, are what the
            // count, cost and course queries receive.
            var planDetailList = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.Search<PlanDetail>(customerToken, PlanDetailId: planId);
            var PlanDetailIds = planDetailList.Select(t=>t.PlanDetailId);
            ExportWord ImpCount = ExportCostWord.GetImpCount(CustomerToken, PlanDetailIds.ToArray());
            ExportWord ImpCost = ExportCostWord.GetImpCost(CustomerToken, PlanDetailIds.ToArray());
            ExportWord ProgramCost = ExportCostWord.GetProgramCost(CustomerToken, PlanDetailIds.ToArray());
            // FieldNames and FieldValues are matched by index when the template fields are filled,
            // so both arrays must keep the same length and order when a field is added or moved.
            string[] FieldNames = new string[]{"申报单位","培训名称","项目代码","培训类型", "计划人数", "实际人数", "培训时间", "培训学时", "总学时", "Actual1", "Actual2", "Actual3", "Actual4", "Actual5", "Actual6", "Actual7", "Actual8", "Actual9", "Budget1", "Budget2", "Budget3", "Budget4", "Budget5", "Budget6", "Budget7", "Budget8", "Budget9", "TotalBudget", "TotalActual"};
            // Only the two totals use "F2" (two decimal places, e.g. 1234.5 becomes "1234.50");
            // the other amounts use the default decimal formatting. Missing plan data arrives here
            // as the defaults set in GetPlanInfo rather than null.
            string[] FieldValues = new string[]{planDetail.CompanyName, planDetail.ClassName, planDetail.ClassCode, planDetail.CourseName, planDetail.CountTrainee.ToString(), ImpCount.StudentCount.ToString(), planDetail.PlanTime, planDetail.CountClassHour.ToString(), ImpCount.CountClassHour.ToString(), ImpCost.Actual1.ToString(), ImpCost.Actual2.ToString(), ImpCost.Actual3.ToString(), ImpCost.Actual4.ToString(), ImpCost.Actual5.ToString(), ImpCost.Actual6.ToString(), ImpCost.Actual7.ToString(), ImpCost.Actual8.ToString(), ImpCost.Actual9.ToString(), ProgramCost.Budget1.ToString(), ProgramCost.Budget2.ToString(), ProgramCost.Budget3.ToString(), ProgramCost.Budget4.ToString(), ProgramCost.Budget5.ToString(), ProgramCost.Budget6.ToString(), ProgramCost.Budget7.ToString(), ProgramCost.Budget8.ToString(), ProgramCost.Budget9.ToString(), ProgramCost.TotalBudget.ToString("F2"), ImpCost.TotalActual.ToString("F2")};
            // The course table is filled into the template as well as the merge fields; see
            // GetCostCourse for its columns.
            DataTable CostCourse = GetCostCourse(CustomerToken, PlanDetailIds.ToArray());
            return Export(CustomerToken, TemplateName, FieldNames, FieldValues, CostCourse);
        }

        public static string Export(string CustomerToken, string TemplateName, string[] fieldNames, string[] fieldValues, DataTable table)
        {
            // The template is read from the WordTemplate folder under the application base
            // directory, so TemplateName must name a file that exists there.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WordTemplate/" + TemplateName);
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // The name holds year, month and day without zero padding, followed by a unique suffix
            // so each export writes its own file.
            string fileAddrConfig = "WordTemplate/temp/示例企业培训项目（A）费用审批表" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day + Guid.NewGuid().ToString("N");
            // Saved as .doc under the base directory; the returned value below omits both the base
            // directory and the extension.
            string savePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileAddrConfig + ".doc");
            AsposeWordHelper asposeWordHelper = new AsposeWordHelper();
            // Steps run in order: load the template, write the table, fill the named fields, then
            // save to the new path.
            asposeWordHelper.OpenTempelte(path);
            asposeWordHelper.WriteTable(table);
            asposeWordHelper.Executefield(fieldNames, fieldValues);
            asposeWordHelper.SaveDoc(savePath);
            // The caller receives the relative path without ".doc" and must add the extension to
            // reach the saved file.
            return fileAddrConfig;
        }

        public static DataTable GetPlanTable(string CustomerToken, Guid? planId, int? year)
        {
            // Returns the data layer's plan table unchanged; GetPlanInfo uses the same query with
            // a null year.
            return dal.GetPlanInfo(CustomerToken, planId, year);
        }

        public static PlanDetail GetPlanInfo(string CustomerToken, Guid? planId)
        {
            // Only the first row is used. With no row, every field falls back to a default: "- -"
            // for ClassCode, empty strings for text and 0 for numbers. When a row exists,
            // CountTrainee, CountTerm and CountClassHour are read as non-nullable types, so those
            // columns must not be DBNull.
            DataRow dataRow = dal.GetPlanInfo(CustomerToken, planId, null).AsEnumerable().FirstOrDefault();
            return new PlanDetail
            {
                ClassCode = (dataRow?.Field<string>("ClassCode") ?? "- -"),
                CountTrainee = (dataRow?.Field<int>("CountTrainee") ?? 0),
                ClassName = (dataRow?.Field<string>("ClassName") ?? ""),
                CourseName = (dataRow?.Field<string>("CourseName") ?? ""),
                PlanTime = (dataRow?.Field<string>("PlanTime") ?? ""),
                CountTerm = (dataRow?.Field<int>("CountTerm") ?? 0),
                CompanyName = Company.GetCompanyNameWithParent(dataRow?.Field<string>("CompanyId")),
                CountClassHour = (dataRow?.Field<decimal>("CountClassHour") ?? 0m),
            };
        }

        public static ExportWord GetImpCount(string customerToken, Guid[] PlanDetailId)
        {
            // Only the first row is used. CountClassHour is read as nullable here, so a NULL sum
            // becomes 0 instead of failing; StudentCount and CountTerm default to 0 only when
            // there is no row.
            DataRow dataRow = dal.GetImpCount(customerToken, PlanDetailId).AsEnumerable().FirstOrDefault();
            return new ExportWord
            {
                StudentCount = (dataRow?.Field<int>("StudentCount") ?? 0),
                CountTerm = (dataRow?.Field<int>("CountTerm") ?? 0),
                CountClassHour = (dataRow?.Field<decimal?>("CountClassHour") ?? 0m),
            };
        }

        public static ExportWord GetImpCost(string customerToken, Guid[] PlanDetailId)
        {
            EnumerableRowCollection<DataRow> dataRows = dal.GetCostImpTable(customerToken, PlanDetailId).AsEnumerable();
            // The course fee comes from a separate query and seeds both Actual1 and the running
            // total, so the total includes it even when there are no cost rows.
            decimal courseCost = dal.GetImpCourse(customerToken, PlanDetailId);
            ExportWord exportWord = new ExportWord
            {
                Actual1 = courseCost
            };
            decimal totalActual = courseCost;
            foreach (DataRow item in dataRows)
            {
                // Rows whose TypeName matches none of the cases are skipped and add nothing. For a
                // matched row, the Cost (NULL read as 0) is added to its bucket, and the bucket's
                // updated value is then added to the running total.
                switch (item.Field<string>("TypeName"))
                {
                    case "教材":
                        totalActual += (exportWord.Actual2 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "评审":
                        totalActual += (exportWord.Actual3 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "命题审卷":
                        totalActual += (exportWord.Actual4 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "阅卷":
                        totalActual += (exportWord.Actual5 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "监考":
                        totalActual += (exportWord.Actual6 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "讲义编印":
                        totalActual += (exportWord.Actual7 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "会务费":
                        totalActual += (exportWord.Actual8 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "办班用品":
                        totalActual += (exportWord.Actual9 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                }
            }
            // TotalActual is the course fee plus the additions from the loop, and ExportCost
            // prints it with two decimals.
            exportWord.TotalActual = totalActual;
            return exportWord;
        }

        public static ExportWord GetProgramCost(string customerToken, Guid[] PlanDetailId)
        {
            EnumerableRowCollection<DataRow> dataRows = dal.GetCostProgramTable(customerToken, PlanDetailId).AsEnumerable();
            // Same pattern as GetImpCost on the budget side: the programme's course fee seeds
            // Budget1 and the total.
            decimal courseCost = dal.GetProgramCourse(customerToken, PlanDetailId);
            ExportWord exportWord = new ExportWord();
            exportWord.Budget1 = courseCost;
            decimal totalBudget = courseCost;
            foreach (DataRow item in dataRows)
            {
                switch (item.Field<string>("TypeName"))
                {
                    // The budget categories match the actual ones except bucket 2, which is 耗材
                    // here. A budget row typed 教材 falls through every case and adds nothing.
                    case "耗材":
                        totalBudget += (exportWord.Budget2 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "评审":
                        totalBudget += (exportWord.Budget3 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "命题审卷":
                        totalBudget += (exportWord.Budget4 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "阅卷":
                        totalBudget += (exportWord.Budget5 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "监考":
                        totalBudget += (exportWord.Budget6 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "讲义编印":
                        totalBudget += (exportWord.Budget7 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "会务费":
                        totalBudget += (exportWord.Budget8 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                    case "办班用品":
                        totalBudget += (exportWord.Budget9 += item.Field<decimal?>("Cost").GetValueOrDefault());
                        break;
                }
            }
            // TotalBudget is the course fee plus the additions from the loop.
            exportWord.TotalBudget = totalBudget;
            return exportWord;
        }

        public static DataTable GetCostCourse(string customerToken, Guid[] PlanDetailId)
        {
            EnumerableRowCollection<DataRow> dataRows = dal.GetImpCourseTable(customerToken, PlanDetailId).AsEnumerable();
            // The columns are added without types, so they hold strings; the table name and column
            // names are what the template's table is matched against.
            DataTable courseTable = new DataTable("TB");
            courseTable.Columns.Add("Number");
            courseTable.Columns.Add("Course");
            courseTable.Columns.Add("Lecturer");
            courseTable.Columns.Add("Job");
            courseTable.Columns.Add("Compay");
            courseTable.Columns.Add("ClassHour");
            // Row numbers start at 1 because of the pre-increment inside Rows.Add.
            int rowNumber = 0;
            foreach (DataRow item in dataRows)
            {
                string lecturer = string.Empty;
                TortaVia.NetTrmp.Common.Model.People people = new TortaVia.NetTrmp.Common.Model.People();
                // TeacherType 0 is treated as an internal lecturer: the name is shown with the
                // TeacherId in 【】 and the 内部 mark, and Job and Company come from the People record
                // for that ID. Every other value takes the external branch.
                if (item.Field<int>("TeacherType") == 0)
                {
                    lecturer = item.Field<string>("TeacherName") + "【" + item.Field<string>("TeacherId") + "】(内部)";
                    people = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.Field<string>("TeacherId"));
                    courseTable.Rows.Add(++rowNumber, item.Field<string>("CourseName"), lecturer, people.Job, Company.GetCompanyNameWithParent(people.Company), item.Field<decimal?>("CountClassHour").GetValueOrDefault());
                    continue;
                }
                lecturer = item.Field<string>("TeacherName") + "(外部)";
                // For external lecturers, TeacherId must be a GUID string; the Guid constructor
                // throws otherwise. Job and company name then come from the Extemal record.
                Guid teacherId = new Guid(item.Field<string>("TeacherId"));
                Extemal extemal = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Extemal.GetModel(customerToken, teacherId);
                courseTable.Rows.Add(++rowNumber, item.Field<string>("CourseName"), lecturer, extemal.Job, extemal.CompanyName, item.Field<decimal?>("CountClassHour").GetValueOrDefault());
            }
            // With no course rows, a single blank row is added, so the table always has at least
            // one row.
            if (dataRows.Count() == 0)
            {
                courseTable.Rows.Add("", "", "", "", "", "");
            }
            return courseTable;
        }
    }
}
