/*
 * Fills the first sheet of a fixed Excel template with one plan's class implementation cost
 * statement. WriteData loads the plan header through GetPlanInfo, the plan's detail rows, actual
 * trainee and class-hour counts, actual costs from GetImpCost, budgeted costs from GetProgramCost
 * and the lecturer list from GetCostCourse. It then writes each value to a hard-coded cell
 * address. Every lookup goes through the shared static data-access object and is scoped by
 * CustomerToken and PlanId, so both properties should be set before the export runs. The public
 * static helpers return plain models or a DataTable and can also be called directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using TortaVia.NetTrmp.TrainPlan.Model.Plan;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement.Ex
{
    /// <summary>
    /// A部班级实施成本统计表
    /// </summary>
    public class ExportExcelCostA : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid? PlanId { get; set; }

        /// <summary>
        /// 客户标识
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// Created once for the type and shared by every instance and every static helper below;
        /// all database reads in this class go through it.
        /// </summary>
        private static readonly TortaVia.NetTrmp.TrainPlan.IDAL.Plan.IPlanDetail dal =
                TrainPlan.DALFactory.DataAccess.CreatDalInstace
                <TortaVia.NetTrmp.TrainPlan.IDAL.Plan.IPlanDetail>();

        /// <summary>
        /// NPOI帮助类
        /// </summary>
        private TortaVia.Office.Excel.NPOI.Helper NpoiHelper
        { get; set; }

        /// <summary>
        /// 准备数据
        /// </summary>
        /// <returns></returns>
        protected override bool PrepareData()
        {
            // No separate loading step is needed because WriteData fetches all data itself, so
            // this only reports success.
            return true;
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <returns></returns>
        protected override bool WriteData()
        {
            Helper.ChangeSheet(0);//由于每个单元数据样式和计算方式都不一样，所以只能一个表输出并对每个单元进行定制化处理
            // Hands the helper to the private overload, which does every query and cell write;
            // this method always returns true, so a failure there surfaces as an exception rather
            // than a false result.
            WriteData(Helper);
            return true;
        }

        private void WriteData(TortaVia.Office.Excel.IHelper helper)
        {
            // When the plan has no row, GetPlanInfo returns placeholders, so the header cells
            // below are still written.
            PlanDetail planInfo = GetPlanInfo(CustomerToken, PlanId);
            var model_list = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.Search<PlanDetail>(
                                        customerToken: CustomerToken,
                                        DelSign: 0,
                                        PlanId: PlanId);
            // Deferred projection that is enumerated again by each ToArray call below, so the
            // count, cost and lecturer queries all receive the same detail ids.
            IEnumerable<Guid> planDetailIdArray = model_list.Select(t => t.PlanDetailId);
            TortaVia.NetTrmp.TrainPlan.BLL.Plan.Query.ActualCount countData =
                TortaVia.NetTrmp.TrainPlan.BLL.Plan.Query.GetPeopleCount(CustomerToken, planDetailIdArray.ToArray());
            ExportCostWord.ExportWord wordData = GetImpCost(CustomerToken, planDetailIdArray.ToArray());
            ExportCostWord.ExportWord programWordData = GetProgramCost(CustomerToken, planDetailIdArray.ToArray());
            DataTable courseTable = GetCostCourse(CustomerToken, planDetailIdArray.ToArray());

            helper.WriteData("A2", "主办单位（盖章）：" + planInfo.CompanyName);
            helper.WriteData("C3", planInfo.ClassName);
            helper.WriteData("H4", planInfo.ClassCode);
            helper.WriteData("C5", planInfo.CourseName);
            // Planned figures come from the plan header and actual ones from countData; for
            // example, 30 planned and 28 counted gives "计划培训：共 30人/实际培训：共 28 人。".
            helper.WriteData("D5", string.Format("计划培训：共 {0}人/实际培训：共 {1} 人。", planInfo.CountTrainee, countData.countStudent));
            helper.WriteData("C6", planInfo.PlanTime);
            helper.WriteData("G6", string.Format("计划课时：{0}/实际课时：{1}。", planInfo.CountClassHour,
                countData.countClassHour));

            //填充教师数据
            int courseRow = 8;
            foreach (DataRow row in courseTable.AsEnumerable())
            {
                // Rows 8 to 27 hold the lecturer table, so at most 20 lecturers are written and
                // any further rows are dropped.
                if (courseRow > 27)
                {
                    break;
                }
                helper.WriteData("C" + courseRow, row.Field<string>("Course"));
                helper.WriteData("F" + courseRow, row.Field<string>("Lecturer"));
                helper.WriteData("G" + courseRow, row.Field<string>("Job"));
                helper.WriteData("H" + courseRow, row.Field<string>("Compay"));
                // ClassHour is read as a string because GetCostCourse adds its columns without a
                // type, which makes them string columns.
                helper.WriteData("I" + courseRow, row.Field<string>("ClassHour"));
                courseRow++;
            }

            //费用表
            //教学成本
            for (int i = 29; i < 38; i++)
            {
                // Rows 29 to 37 hold cost items 1 to 9: column D takes BudgetN from the programme
                // figures and column E takes ActualN from the implementation figures, so row 31,
                // for example, gets Budget3 and Actual3.
                switch (i)
                {
                    case 29:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget1.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual1.ToString());
                        break;
                    case 30:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget2.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual2.ToString());
                        break;
                    case 31:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget3.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual3.ToString());
                        break;
                    case 32:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget4.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual4.ToString());
                        break;
                    case 33:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget5.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual5.ToString());
                        break;
                    case 34:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget6.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual6.ToString());
                        break;
                    case 35:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget7.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual7.ToString());
                        break;
                    case 36:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget8.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual8.ToString());
                        break;
                    case 37:
                        helper.WriteData("D" + i.ToString(), programWordData.Budget9.ToString());
                        helper.WriteData("E" + i.ToString(), wordData.Actual9.ToString());
                        break;
                }
            }
            // The planned total goes in row 38, below item 9, as the total follows the nine items
            // on the A cost form.
            helper.WriteData("D38", string.Format("{0}", programWordData.TotalBudget));
        }
        /// <summary>
        /// 获取计划详情
        /// </summary>
        /// <param name="CustomerToken">令牌</param>
        /// <param name="planId">计划ID</param>
        /// <returns></returns>
        public static PlanDetail GetPlanInfo(string CustomerToken, Guid? planId)
        {
            // Only the first row of the result is used; if there is none, planTable is null and
            // each field falls back to a placeholder: "- -" for the class code, empty text for
            // names and time, and zero for counts and hours.
            DataRow planTable = dal.GetPlanInfo(CustomerToken, planId, null).AsEnumerable().FirstOrDefault();
            // When a row exists, Field<int> and Field<decimal> throw on DBNull, so CountTrainee,
            // CountTerm and CountClassHour must be filled in that row.
            PlanDetail model = new PlanDetail
            {
                ClassCode = planTable?.Field<string>("ClassCode") ?? "- -",
                CountTrainee = planTable == null ? 0 : planTable.Field<int>("CountTrainee"),

                ClassName = planTable?.Field<string>("ClassName") ?? "",
                CourseName = planTable?.Field<string>("CourseName") ?? "",
                PlanTime = planTable?.Field<string>("PlanTime") ?? "",
                CountTerm = planTable == null ? 0 : planTable.Field<int>("CountTerm"),
                CompanyName = NetTrmp.Common.BLL.Company.GetCompanyNameWithParent
                    (planTable == null ? null : planTable.Field<string>("CompanyId")),
                CountClassHour = planTable == null ? 0m : planTable.Field<decimal>("CountClassHour")
            };

            return model;
        }

        /// <summary>
        /// 获取实施成本数据
        /// </summary>
        /// <returns></returns>
        public static ExportCostWord.ExportWord GetImpCost(string customerToken, Guid[] PlanDetailId)
        {
            // Rows carry a TypeName and a nullable Cost; the course cost is fetched separately and
            // becomes item 1 and the starting value of the total.
            EnumerableRowCollection<DataRow> table = dal.GetCostImpTable(customerToken, PlanDetailId).AsEnumerable();
            decimal CourseCost = dal.GetImpCourse(customerToken, PlanDetailId);
            ExportCostWord.ExportWord wordData = new
                ExportCostWord.ExportWord();
            wordData.Actual1 = CourseCost;
            decimal sumActual = CourseCost;
            foreach (DataRow row in table)
            {
                // Each recognised TypeName adds its Cost (null counts as 0) to one of Actual2 to
                // Actual9, and rows with any other TypeName are ignored. With course cost 1000 and
                // a single 评审 row of 200, Actual1 is 1000, Actual3 is 200 and TotalActual is 1200.
                switch (row.Field<string>("TypeName"))
                {
                    case "教材":
                        sumActual += wordData.Actual2 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "评审":
                        sumActual += wordData.Actual3 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "命题审卷":
                        sumActual += wordData.Actual4 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "阅卷":
                        sumActual += wordData.Actual5 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "监考":
                        sumActual += wordData.Actual6 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "讲义编印":
                        sumActual += wordData.Actual7 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "会务费":
                        sumActual += wordData.Actual8 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "办班用品":
                        sumActual += wordData.Actual9 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                }
            }
            wordData.TotalActual = sumActual;
            return wordData;
        }

        /// <summary>
        /// 获取培训计划成本数据
        /// </summary>
        /// <returns></returns>
        public static ExportCostWord.ExportWord GetProgramCost(string customerToken, Guid[] PlanDetailId)
        {
            // Follows the same pattern as GetImpCost but reads the programme (budget) tables,
            // filling Budget1 to Budget9 and TotalBudget.
            EnumerableRowCollection<DataRow> table =
                dal.GetCostProgramTable(customerToken, PlanDetailId).AsEnumerable();
            decimal CourseSumCost = dal.GetProgramCourse(customerToken, PlanDetailId);
            ExportCostWord.ExportWord wordData = new
                ExportCostWord.ExportWord();
            wordData.Budget1 = CourseSumCost;
            decimal sumBudget = CourseSumCost;
            foreach (DataRow row in table)
            {
                // The category names match GetImpCost, except that item 2 is keyed by 耗材 here
                // instead of 教材; unmatched names are skipped. For example, a course sum of 800
                // plus one 监考 row of 150 gives Budget6 150 and TotalBudget 950.
                switch (row.Field<string>("TypeName"))
                {
                    case "耗材":
                        sumBudget += wordData.Budget2 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "评审":
                        sumBudget += wordData.Budget3 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "命题审卷":
                        sumBudget += wordData.Budget4 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "阅卷":
                        sumBudget += wordData.Budget5 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "监考":
                        sumBudget += wordData.Budget6 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "讲义编印":
                        sumBudget += wordData.Budget7 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "会务费":
                        sumBudget += wordData.Budget8 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                    case "办班用品":
                        sumBudget += wordData.Budget9 += row.Field<decimal?>("Cost") ?? 0;
                        break;
                }
            }
            wordData.TotalBudget = sumBudget;
            return wordData;
        }

        /// <summary>
        /// 获取课程成本数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetCostCourse(string customerToken, Guid[] PlanDetailId)
        {
            //使用的教师类型教师名称课程名称职务公司授课时间（学时）
            EnumerableRowCollection<DataRow> table = dal.GetImpCourseTable(customerToken, PlanDetailId).AsEnumerable();
            // Columns added without a type are string columns, so the numbers passed to Rows.Add
            // are stored as text; WriteData relies on this when it reads them with Field<string>.
            DataTable TB = new DataTable("TB");
            TB.Columns.Add("Number");
            TB.Columns.Add("Course");
            TB.Columns.Add("Lecturer");
            TB.Columns.Add("Job");
            TB.Columns.Add("Compay");
            TB.Columns.Add("ClassHour");

            // Running counter for the Number column, pre-incremented so the first lecturer is
            // numbered 1.
            int row = 0;
            foreach (DataRow drow in table)
            {
                string name = string.Empty;
                NetTrmp.Common.Model.People people = new NetTrmp.Common.Model.People();
                //如果是内部老师
                if (drow.Field<int>("TeacherType") == 0)
                {
                    // TeacherType 0 marks an internal teacher, whose job comes from the People
                    // record and whose company name comes from that person's Company.
                    name = drow.Field<string>("TeacherName") + "(内部)";
                    people = NetTrmp.Common.BLL.People.GetModel(drow.Field<string>("TeacherId"));
                    string company = NetTrmp.Common.BLL.Company.GetModel(people.Company).Name;
                    TB.Rows.Add(++row, drow.Field<string>("CourseName"), name, people.Job,
                        company, drow.Field<decimal?>("CountClassHour") ?? 0);
                }
                else
                {
                    // Any other TeacherType is treated as external; TeacherId must then hold a
                    // GUID string, because the Guid constructor throws FormatException otherwise.
                    name = drow.Field<string>("TeacherName") + "(外部)";
                    Guid extId = new Guid(drow.Field<string>("TeacherId"));
                    TrainPlan.Model.Teacher.Extemal model = TrainPlan.BLL.Teacher.Extemal.GetModel(customerToken,
                        extId);
                    TB.Rows.Add(++row, drow.Field<string>("CourseName"), name,
                        model.Job, model.CompanyName,
                        drow.Field<decimal?>("CountClassHour") ?? 0);
                }
            }
            // With no lecturer rows, one row of empty strings is added so the returned table is
            // never empty, and WriteData then writes blank cells into row 8.
            if (table.Count() == 0)
            {
                TB.Rows.Add("", "", "", "",
                        "", "");
            }
            return TB;
        }
    }
}
