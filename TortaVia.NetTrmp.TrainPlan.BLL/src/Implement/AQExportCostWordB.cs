/*
 * Builds a Word cost-approval document for a filtered set of training plans. ExportCost reads the
 * plans. For each plan it collects the plan-detail ids, turns their courses into per-course rows
 * with GetCostCourse and their other expenses into one summary with GetImpCost. GetCostTable then
 * appends rows to one DataTable named "TB". Export loads a .doc template from the WordTemplate
 * folder, mail-merges that table into its region and saves a uniquely named copy under
 * WordTemplate/temp. All methods are static and share only the data-layer instance in dal.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.BLL.Plan;
using TortaVia.NetTrmp.TrainPlan.BLL.Teacher;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.Office;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Web;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    public class AQExportCostWordB
    {
        /// <summary>
        /// Data-layer instance used for the plan, course and cost queries; it is created once for
        /// the class and shared by all methods.
        /// </summary>
        static readonly IPlanDetail dal = DataAccess.CreatDalInstace<IPlanDetail>();

        /// <summary>
        /// 导出经费预算Word
        /// </summary>
        /// <param name="CustomerToken"></param>
        /// <param name="Year"></param>
        /// <param name="PlanTime"></param>
        /// <param name="PlanType"></param>
        /// <param name="PlanState"></param>
        /// <param name="srchText"></param>
        /// <param name="annualPlan"></param>
        /// <returns></returns>
        public static string ExportCost(string CustomerToken, int Year, string PlanTime, int PlanType, int PlanState, string srchText, string[] annualPlan)
        {
            // Template file name, resolved under the WordTemplate folder in Export.
            string TemplateName = "AQCostB.doc";
            //搜索出符合条件的数据
            DataTable dt = dal.GetPlan(CustomerToken, null, Year, PlanTime, PlanType, PlanState, srchText, annualPlan, null);

            // GetCostTable fills these columns by position, so their order must match the argument
            // order of its Rows.Add calls. The table name "TB" is the region name that
            // ExecuteWithRegions looks up, and the template's merge fields bind by these column
            // names.
            DataTable TableValue = new DataTable("TB");
            TableValue.Columns.Add("Number");
            TableValue.Columns.Add("ClassCode");
            TableValue.Columns.Add("ClassName");
            TableValue.Columns.Add("Course");
            TableValue.Columns.Add("Lecturer");
            TableValue.Columns.Add("Job");
            TableValue.Columns.Add("Hour");
            TableValue.Columns.Add("Reward");
            TableValue.Columns.Add("Cost");
            TableValue.Columns.Add("Count2");
            TableValue.Columns.Add("Cost2");
            TableValue.Columns.Add("Count3");
            TableValue.Columns.Add("Cost3");
            TableValue.Columns.Add("Count4");
            TableValue.Columns.Add("Cost4");
            TableValue.Columns.Add("Cost5");
            TableValue.Columns.Add("Cost6");
            TableValue.Columns.Add("TotalCost");
            // Row number shown per plan. It is pre-incremented before each GetCostTable call, so
            // the first plan gets 1.
            int Number = 0;
            //每个方案插入所有课程
            foreach (DataRow item in dt.AsEnumerable())
            {
                // Loads the plan's detail records by PlanId; their ids select both the courses and
                // the other costs below.
                var plans = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>(CustomerToken, null, null, item.Field<Guid>("PlanId"));

                var PlanDetailIds = plans.Select(t => t.PlanDetailId);


                // Both lookups get the same id array, so the course costs and the expense totals
                // cover the same details.
                List<ExportWordB> listb = GetCostCourse(CustomerToken, PlanDetailIds.ToArray());
                ExportWordB cost = GetImpCost(CustomerToken, PlanDetailIds.ToArray());

                // A plan with no courses adds no row but still consumes a number. For example, if
                // plan 2 has no courses, the table shows plans 1 and 3.
                TableValue = GetCostTable(++Number, TableValue, CustomerToken, item.Field<string>("ClassCode"), item.Field<string>("ClassName"), listb, cost);
            }

            // The result is the relative output path without its .doc extension, as returned by
            // Export.
            return Export(TemplateName, TableValue);
        }

        /// <summary>
        /// 生成Word文件
        /// </summary>
        /// <param name="TemplateName"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string Export(string TemplateName, DataTable table)
        {
            // The template path is relative to the application base directory.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WordTemplate/" + TemplateName);
            // Output location
            string AppownerName = "WordTemplate/temp/示例企业培训项目（B）费用审批表" + DateTime.Now.ToString("yyyyMMdd") + Guid.NewGuid().ToString("N");
            // The output name joins a yyyyMMdd stamp and a hyphen-free GUID, so exports on the
            // same day do not collide. The .doc extension is added only here, and the returned
            // value omits it.
            string newpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppownerName + ".doc");
            AsposeWordHelper helper = new AsposeWordHelper();
            Aspose.Words.Document doc = new Aspose.Words.Document(path);
            if (table != null)
            {
                // ExecuteWithRegions repeats the template region named after table.TableName once
                // per DataTable row. With a null table, the template is saved unchanged.
                doc.MailMerge.ExecuteWithRegions(table); //合并
            }
            // Saved in the binary Doc format to match the .doc file name.
            doc.Save(newpath, Aspose.Words.SaveFormat.Doc);

            return AppownerName;
        }

        /// <summary>
        /// 生成课程成本
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PlanDetailId"></param>
        /// <returns></returns>

        public static List<ExportWordB> GetCostCourse(string customerToken, Guid[] PlanDetailId)
        {
            // Per-call map from TeacherId to job title, so each distinct teacher is looked up once
            // even when they teach several courses; a null job is stored as well.
            Dictionary<string, string> Job = new Dictionary<string, string>();

            DataTable dt = dal.GetImpCourseTable(customerToken, PlanDetailId);
            List<ExportWordB> listb = new List<ExportWordB>();
            foreach (DataRow item in dt.AsEnumerable())
            {

                ExportWordB costb = new ExportWordB();
                costb.CourseName = item.Field<string>("CourseName");
                costb.Lecturer = item.Field<string>("TeacherName");
                // A null TeacherId makes ContainsKey throw ArgumentNullException.
                string key = item.Field<string>("TeacherId");
                if (!Job.ContainsKey(key))
                {
                    // Keys in upper-case GUID form go to the external-teacher lookup. Anything
                    // else, including a lower-case GUID string, is treated as an inner teacher's
                    // username.
                    if (IsGuidByReg(key))
                    {
                        TortaVia.NetTrmp.TrainPlan.Model.Teacher.Extemal model = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Extemal.GetModel(customerToken, new Guid(key));
                        Job.Add(key, model.Job);
                    }
                    else
                    {
                        // FirstOrDefault with ?. leaves job null when no inner teacher matches the
                        // username.
                        string job = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Inner.Search<TortaVia.NetTrmp.TrainPlan.Model.Teacher.Inner>(customerToken, Username: key).FirstOrDefault()?.Job;
                        Job.Add(key, job);
                    }
                }
                string val = null;
                // The key is always present at this point, so val is the stored job, possibly
                // null.
                Job.TryGetValue(key, out val);
                costb.Job = val;
                // A missing hour or reward value counts as 0, which gives a Cost of 0.
                costb.Hour = item.Field<decimal?>("CountClassHour").GetValueOrDefault();
                costb.Reward = item.Field<decimal?>("Cost").GetValueOrDefault();
                // decimal.Round uses banker's rounding. Hour 2.5 and Reward 1.001 give 2.5025,
                // stored as 2.50; Hour 3 and Reward 150.5 give 451.50.
                costb.Cost = decimal.Round(costb.Hour.Value * costb.Reward.Value, 2);

                listb.Add(costb);
            }
            return listb;
        }
        public static bool IsGuidByReg(string strSrc)
        {
            // Matches only the hyphenated 8-4-4-4-12 form with upper-case hex digits and no
            // braces; without IgnoreCase the match is case-sensitive.
            Regex reg = new Regex(@"^[A-F0-9]{8}(-[A-F0-9]{4}){3}-[A-F0-9]{12}$", RegexOptions.Compiled);
            return reg.IsMatch(strSrc);
        }
        /// <summary>
        /// 费用概况
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="PlanDetailId"></param>
        /// <returns></returns>
        public static ExportWordB GetImpCost(string customerToken, Guid[] PlanDetailId)
        {
            // Each row is one expense line with a type label, a cost and a count.
            DataTable dt = dal.GetImpCostTable(customerToken, PlanDetailId);
            ExportWordB costb = new ExportWordB();
            costb.TotalCost = 0;
            foreach (DataRow item in dt.AsEnumerable())
            {
                // Costs add up per type across rows, but each count is overwritten, so the last
                // row of a type sets it. For example, two rows of the third label with costs 100
                // and 50 and counts 3 and 2 give Cost3 150 and Count3 2.
                switch (item.Field<string>("TypeName"))
                {
                    case "命题审卷":
                        costb.Cost2 = costb.Cost2 + item.Field<decimal?>("Cost").GetValueOrDefault();
                        costb.Count2 = item.Field<int?>("TypeCount").GetValueOrDefault();
                        break;
                    case "阅卷":
                        costb.Cost3 = costb.Cost3 + item.Field<decimal?>("Cost").GetValueOrDefault(); ;
                        costb.Count3 = item.Field<int?>("TypeCount").GetValueOrDefault();
                        break;
                    case "监考":
                        costb.Cost4 = costb.Cost4 + item.Field<decimal?>("Cost").GetValueOrDefault(); ;
                        costb.Count4 = item.Field<int?>("TypeCount").GetValueOrDefault();
                        break;
                    // The fourth label carries a cost but no count. Every label not listed falls
                    // into Cost6.
                    case "讲义编印":
                        costb.Cost5 = costb.Cost5 + item.Field<decimal?>("Cost").GetValueOrDefault(); ;
                        break;
                    default: costb.Cost6 = costb.Cost6 + item.Field<decimal?>("Cost").GetValueOrDefault(); ;
                        break;
                }
            }
            // The total covers only these non-course costs; GetCostTable adds the course costs.
            costb.TotalCost = costb.Cost2 + costb.Cost3 + costb.Cost4 + costb.Cost5 + costb.Cost6;
            return costb;
        }


        /// <summary>
        /// 成本
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="listb"></param>
        public static DataTable GetCostTable(int Number, DataTable dt, string CustomerToken, string classCode, string ClassName, List<ExportWordB> listb, ExportWordB cost)
        {
            // Only the first course of a plan carries the plan number, the class columns, the
            // expense summary and the total. Later courses fill only the nine course columns.
            int number = 0;

            /*根据条件替换*/
            foreach (ExportWordB item in listb)
            {

                if (number == 0)
                {
                    // Sums Cost over the items whose PlanDetailId equals the current item's. The
                    // row total is that sum plus cost.TotalCost: course costs 300 and 200 with 150
                    // in expenses give "650.00".
                    decimal cblist = listb.Where(a => a.PlanDetailId == item.PlanDetailId).Sum(a => a.Cost);
                    dt.Rows.Add(Number,
                        classCode,
                        ClassName,
                        item.CourseName, item.Lecturer, item.Job, item.Hour, item.Reward, item.Cost,
                        cost.Count2, cost.Cost2,
                        cost.Count3, cost.Cost3,
                        cost.Count4, cost.Cost4,
                        cost.Cost5, cost.Cost6,
                        (cost.TotalCost + cblist).ToString("0.00"));
                }
                else
                {
                    // Nine values fill the course columns; DataRowCollection.Add leaves the
                    // remaining columns at their default.
                    dt.Rows.Add(null,
                        null,
                        null,
                        item.CourseName, item.Lecturer, item.Job, item.Hour, item.Reward, item.Cost);
                }


                number++;
            }
            // Returns the same table instance it was given, now with the added rows.
            return dt;
        }

        /// <summary>
        /// Holds either one course line from GetCostCourse or the expense summary from GetImpCost;
        /// each role uses a different set of members.
        /// </summary>
        public class ExportWordB
        {

            public Guid PlanDetailId { get; set; }

            public string ClassCode { get; set; }

            public string ClassName { get; set; }

            public string CourseName { get; set; }

            public string Lecturer { get; set; }

            public string Job { get; set; }

            public decimal? Hour { get; set; }

            public decimal? Reward { get; set; }

            /// <summary>
            /// Hour times Reward, rounded to two places in GetCostCourse.
            /// </summary>
            public decimal Cost { get; set; }
            public int? Count2 { get; set; }
            /// <summary>
            /// Cost2 to Cost6 and Count2 to Count4 are filled by GetImpCost, and TotalCost is the
            /// sum of the five costs.
            /// </summary>
            public decimal Cost2 { get; set; }
            public int? Count3 { get; set; }
            public decimal Cost3 { get; set; }
            public int? Count4 { get; set; }
            public decimal Cost4 { get; set; }
            public int? Count5 { get; set; }
            public decimal Cost5 { get; set; }
            public decimal Cost6 { get; set; }
            public decimal TotalCost { get; set; }
        }


    }
}
