/*
 * Builds teaching-cost entries for a plan and writes them into a worksheet. The static methods
 * GetCostCourse and GetImpCost read tables through the shared dal accessor. GetCostCourse turns
 * each course row into an entry with the lecturer's job and an hour-times-rate cost. GetImpCost
 * folds typed cost rows into one entry with per-type sums and a total. Before WriteData runs, a
 * caller must fill list and count. The WriteData override then writes up to 25 entries, starting
 * at index count, into sheet rows 6 to 30.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using TortaVia.Office.Excel;
using TortaVia.Office.Excel.NPOI;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    public class AQExportCostExcelB : Office.Excel.Export
    {
        private static readonly IPlanDetail dal = DataAccess.CreatDalInstace<IPlanDetail>();
        public string CustomerToken { get; set; }
        Office.Excel.NPOI.Helper NpoiHelper { get; set; }
        public int Year { get; set; }
        public string PlanTime { get; set; }
        public int PlanType { get; set; }
        public int PlanState { get; set; }
        public string SrchText { get; set; }
        public string TrainType { get; set; }
        public string[] AnnualPlan { get; set; }
        public List<AQExportCostWordB.ExportWordB> list { get; set; }
        public int numbers { get; set; }
        public int count { get; set; }
        /// <summary>
        /// Loads nothing, so list and count must already be set; a null list makes WriteData throw
        /// when it reads list.Count.
        /// </summary>
        protected override bool PrepareData()
        {
            return true;
        }
        protected override bool WriteData()
        {
            Helper.ChangeSheet(0);
            WriteData(Helper);
            return true;
        }
        public void WriteData(IHelper helper)
        {
            // c is the sequence number shown in column A and m is the sheet row. For example, with
            // count = 25 the first entry written is list[25], placed in row 6 and numbered 26.
            int c = count + 1;
            int m = 6;
            for (int n = count; n < list.Count; n++)
            {
                // Row 31 is never written, so one call writes at most 25 entries (rows 6 to 30)
                // and any further entries in list are left out.
                if (m == 31) return;
                Helper.WriteData("A" + m, c++);
                Helper.WriteData("B" + m, list[n].ClassCode); 
                Helper.WriteData("C" + m, list[n].ClassName.ToString());
                Helper.WriteData("D" + m, list[n].CourseName.ToString());
                Helper.WriteData("E" + m, list[n].Lecturer.ToString());
                Helper.WriteData("F" + m, list[n].Job);
                Helper.WriteData("G" + m, list[n].Hour.ToString());
                Helper.WriteData("H" + m, list[n].Reward.ToString());
                Helper.WriteData("I" + m, list[n].Cost.ToString());
                Helper.WriteData("J" + m, list[n].Count2.ToString());
                Helper.WriteData("K" + m, list[n].Cost2.ToString());
                Helper.WriteData("L" + m, list[n].Count3.ToString());
                Helper.WriteData("M" + m, list[n].Cost3.ToString());
                Helper.WriteData("N" + m, list[n].Count4.ToString());
                Helper.WriteData("O" + m, list[n].Cost4.ToString());
                Helper.WriteData("P" + m, list[n].Cost5.ToString());
                Helper.WriteData("Q" + m, list[n].Cost6.ToString());
                Helper.WriteData("R" + m, list[n].TotalCost.ToString());
                m++;
            }
        }

        /// <summary>
        /// Reads the course table for the given plan details and returns one entry per row, in
        /// table order. Only CourseName, Lecturer, Job, Hour, Reward and Cost are set on each
        /// entry.
        /// </summary>
        public static List<AQExportCostWordB.ExportWordB> GetCostCourse(string customerToken, Guid[] PlanDetailId)
        {
            // Caches each TeacherId's job, so a teacher who appears in several rows is looked up
            // only once. A null job from an inner teacher who is not found is cached too.
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            DataTable dataTable = dal.GetImpCourseTable(customerToken, PlanDetailId);
            List<AQExportCostWordB.ExportWordB> list = new List<AQExportCostWordB.ExportWordB>();
            foreach (DataRow dr in dataTable.AsEnumerable())
            {
                AQExportCostWordB.ExportWordB impcost = new AQExportCostWordB.ExportWordB();
                impcost.CourseName = dr.Field<string>("CourseName");
                impcost.Lecturer = dr.Field<string>("TeacherName");
                string teachId = dr.Field<string>("TeacherId");
                if (!keyValuePairs.ContainsKey(teachId))
                {
                    // Ids in upper-case GUID form are treated as external teachers and fetched by
                    // Guid. Any other id, including a lower-case GUID, is searched for as an inner
                    // teacher.
                    if (IsGuidByReg(teachId) == true)
                    {
                        Extemal extemal = Teacher.Extemal.GetModel(customerToken, new Guid(teachId));
                        keyValuePairs.Add(teachId, extemal.Job);
                    }
                    else
                    {
                        // Only the fourth search argument is set, to the id. The first match
                        // supplies the job, and no match gives a null job.
                        Inner extemal = Teacher.Inner.Search<Inner>(customerToken, null, null, teachId, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null).FirstOrDefault();
                        keyValuePairs.Add(teachId, extemal?.Job);
                    }
                }
                string job = null;
                keyValuePairs.TryGetValue(teachId, out job);
                impcost.Job = job;
                // A null hour or rate counts as 0, so such rows get a cost of 0.
                impcost.Hour = dr.Field<decimal?>("CountClassHour").GetValueOrDefault();
                impcost.Reward = dr.Field<decimal?>("Cost").GetValueOrDefault();
                // Rounded to two places; for example, 2.5 hours at 80.333 gives 200.8325, which is
                // stored as 200.83.
                impcost.Cost = decimal.Round((decimal)impcost.Hour * (decimal)impcost.Reward, 2);
                list.Add(impcost);
            }
            return list;
        }
        /// <summary>
        /// Matches only the hyphenated 8-4-4-4-12 hex layout in upper case, with no braces. Null
        /// input throws from Regex.IsMatch.
        /// </summary>
        public static bool IsGuidByReg(string strSrc)
        {
            Regex reg = new Regex("^[A-F0-9]{8}(-[A-F0-9]{4}){3}-[A-F0-9]{12}$", RegexOptions.Compiled);
            return reg.IsMatch(strSrc);
        }

        /// <summary>
        /// Sums the plan's cost rows into a single entry. The first three named type names each
        /// feed a Cost and Count pair, and the fourth feeds Cost5 only. Any other type name is
        /// pooled into Cost6.
        /// </summary>
        public static AQExportCostWordB.ExportWordB GetImpCost(string customerToken, Guid[] PlanDetailId)
        {
            DataTable dateTable = dal.GetImpCostTable(customerToken, PlanDetailId);
            AQExportCostWordB.ExportWordB impCost = new AQExportCostWordB.ExportWordB();
            impCost.TotalCost = 0;
            foreach (DataRow dr in dateTable.AsEnumerable())
            {
                switch (dr.Field<string>("TypeName"))
                {
                    case "命题审卷":
                        impCost.Cost2 += dr.Field<decimal?>("Cost").GetValueOrDefault();
                        // The count is overwritten rather than summed, so with several rows of one
                        // type the last row's TypeCount wins. For example, rows costing 100 and 50
                        // with counts 3 and 2 give Cost2 = 150 and Count2 = 2.
                        impCost.Count2 = dr.Field<int?>("TypeCount").GetValueOrDefault();
                        break;
                    case "阅卷":
                        impCost.Cost3 += dr.Field<decimal?>("Cost").GetValueOrDefault();
                        impCost.Count3 = dr.Field<int?>("TypeCount").GetValueOrDefault();
                        break;
                    case "监考":
                        impCost.Cost4 += dr.Field<decimal?>("Cost").GetValueOrDefault();
                        impCost.Count4 = dr.Field<int?>("TypeCount").GetValueOrDefault();
                        break;
                    case "教材":
                        impCost.Cost5 += dr.Field<decimal?>("Cost").GetValueOrDefault();
                        break;
                    default:
                        impCost.Cost6 += dr.Field<decimal?>("Cost").GetValueOrDefault();
                        break;
                }
            }
            // TotalCost covers only Cost2 to Cost6, so course costs from GetCostCourse are not
            // part of it. An empty table gives 0.
            impCost.TotalCost = impCost.Cost2 + impCost.Cost3 + impCost.Cost4 + impCost.Cost5 + impCost.Cost6;
            return impCost;
        }
    }
}
