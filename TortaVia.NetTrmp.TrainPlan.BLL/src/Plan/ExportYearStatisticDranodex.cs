/*
 * Builds a yearly training statistics sheet. PrepareData fills the inherited TableValue with three
 * heading rows and then five data rows: contract employees in total, management, professional,
 * skill operation, and dispatched staff. It gets these by matching people's usernames against
 * in-house enrollment records and external training results. WriteData then merges, sizes and
 * styles cells and writes TableValue through the inherited Helper. WriteData reads the table
 * PrepareData built, so PrepareData must run first, and the merge ranges depend on that exact row
 * and column layout.
 */
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TrainingProgramModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram;
using TrainImplementModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement;
using TrainImpStudentModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent;
using TrainOutResultModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutResult;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// 年度培训统计的导出方法
    /// </summary>
    public class ExportYearStatisticDranodex : Export
    {
        /// <summary>
        /// 客户标识获取或设置对象
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// Passed to the training program search, which limits which implementations, and so which
        /// in-house enrollment figures, go into the report. It has a fixed default.
        /// </summary>
        public int YearInfo { get; set; } = 2023;
        /// <summary>
        /// Set in WriteData by casting the inherited Helper, and used only there for the NPOI-level
        /// cell styling.
        /// </summary>
        private TortaVia.Office.Excel.NPOI.Helper NpoiHelper { get; set; }

        /// <summary>
        /// 准备导出数据
        /// </summary>
        protected override bool PrepareData()
        {
            // Hours that make up one training day. It serves twice: as the minimum class hours for
            // an off-the-job enrollment to count, and as the divisor that turns class hours into
            // person-days.
            int dayHour = 8;

            // For this one customer token a day is 6 hours, so a 6-hour enrollment counts as a
            // full day here but not for other customers.
            if (CustomerToken == "nettrmp.app.customer.aqsh")
            {
                dayHour = 6;
            }
            #region 表头信息加载
            //增加列
            TableValue = new DataTable();
            // Fifteen columns in total: two label columns, a number column, the headcount column,
            // and the eleven statistic columns added below. In the sheet these are columns A to O,
            // or indices 0 to 14, and WriteData's merges use those indices.
            TableValue.Columns.Add("项目");
            TableValue.Columns.Add("项目1");
            TableValue.Columns.Add("编号");
            TableValue.Columns.Add("培训情况");
            for (int i = 0; i < 11; i++)
            {
                TableValue.Columns.Add("培训情况" + i);
            }
            //第一行
            DataRow row1 = TableValue.NewRow();
            // The first heading row labels the column groups. Runs of adjacent cells share one
            // heading, and WriteData merges those runs.
            row1.SetField("项目", string.Empty);
            row1.SetField("编号", string.Empty);
            row1.SetField("培训情况", "期末人数");
            row1.SetField("培训情况0", "脱产（1天及以上）");
            for(int i = 1; i < 7; i++)
            {
                // A numeric suffix is appended to each of these repeated headings, so the texts in
                // cells 1 to 6 differ. WriteData merges this span into one cell on that row.
                row1.SetField("培训情况"+i, "脱产（1天及以上）"+i);
            }
            row1.SetField("培训情况7", "其他");
            row1.SetField("培训情况8", "其他");
            row1.SetField("培训情况9", "实施");
            row1.SetField("培训情况10", "实施");
            TableValue.Rows.Add(row1);
            //第二行
            DataRow row2 = TableValue.NewRow();
            row2.SetField("项目", string.Empty);
            row2.SetField("编号", string.Empty);
            // The headcount heading repeats in all three heading rows, and WriteData merges it
            // vertically.
            row2.SetField("培训情况", "期末人数");
            row2.SetField("培训情况0", "培训人数合计");
            row2.SetField("培训情况1", "培训人次合计");
            row2.SetField("培训情况2", "培训人次合计");
            for(int i = 3; i < 6; i++)
            {
                row2.SetField("培训情况" + i, "培训人次合计" + i);
            }
            // The columns for person-days and for the other and implementation figures get their
            // final labels on this row. Columns 0, 1, 6, 7, 9 and 10 are merged with the third row
            // below them.
            row2.SetField("培训情况6", "总培训量（人·天）");
            row2.SetField("培训情况7", "培训人次合计");
            row2.SetField("培训情况8", "总培训量（人·天）");
            row2.SetField("培训情况9", "总人员数合计");
            row2.SetField("培训情况10", "总人员次合计");
            TableValue.Rows.Add(row2);
            //第三行
            DataRow row3 = TableValue.NewRow();
            row3.SetField("项目", string.Empty);
            row3.SetField("编号", string.Empty);
            row3.SetField("培训情况", "期末人数");
            // Only columns up to 培训情况5 get a value on this row. Columns 2 to 5 split the
            // trainee-count total into headquarters, own enterprise, in-system and out-of-system
            // attendance. The heading cells above those four columns are merged.
            row3.SetField("培训情况0", "培训人数合计");
            row3.SetField("培训情况1", "培训人次合计");
            row3.SetField("培训情况2", "参加总部培训人次");
            row3.SetField("培训情况3", "参加本企业培训人次");
            row3.SetField("培训情况4", "参加系统内企业培训人次");
            row3.SetField("培训情况5", "参加系统外培训人次");
            TableValue.Rows.Add(row3);
            #endregion

            #region 数据抽出

            // The first people search; only its Username and WorkType columns are used. Its result
            // feeds the three work-type groups and, through them, the contract-employee row.
            var peoples = TortaVia.NetTrmp.Common.BLL.People.Search(null, null, null, false, null, "1", null, false, null, false, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, true, 1, false, null, null, null);
            List<TortaVia.NetTrmp.Common.Model.People> People1 = new List<TortaVia.NetTrmp.Common.Model.People>();
            foreach (var item in peoples.AsEnumerable())
            {
                TortaVia.NetTrmp.Common.Model.People people = new TortaVia.NetTrmp.Common.Model.People()
                {
                    Username = item.Field<string>("Username"),
                    WorkType = item.Field<string>("WorkType"),
                };
                People1.Add(people);
            }
            // The same search as above except for the numeric argument near the end. Its people
            // make up the dispatched-staff row only.
            var dispatchPeopleSource = TortaVia.NetTrmp.Common.BLL.People.Search(null, null, null, false, null, "1", null, false, null, false, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, false, null, true, 2, false, null, null, null);
            List<TortaVia.NetTrmp.Common.Model.People> dispatchPeoples = new List<TortaVia.NetTrmp.Common.Model.People>();
            foreach (var item in dispatchPeopleSource.AsEnumerable())
            {
                TortaVia.NetTrmp.Common.Model.People people = new TortaVia.NetTrmp.Common.Model.People()
                {
                    Username = item.Field<string>("Username"),
                    WorkType = item.Field<string>("WorkType"),
                };
                dispatchPeoples.Add(people);
            }

            // Groups are matched by substring in WorkType. A person whose WorkType holds two of
            // the phrases falls into both groups. A person with none of them, or a null WorkType,
            // is in no group and so in no row.
            var manageEnumerble = People1.Where(c => c.WorkType != null && c.WorkType.Contains("经营管理"));
            List<TortaVia.NetTrmp.Common.Model.People> managePeoples = manageEnumerble.ToList();
            var professionalEnumerble = People1.Where(c => c.WorkType != null && c.WorkType.Contains("专业技术"));
            List<TortaVia.NetTrmp.Common.Model.People> professionalPeoples = professionalEnumerble.ToList();
            var skillEnumerble = People1.Where(c => c.WorkType != null && c.WorkType.Contains("技能操作"));
            List<TortaVia.NetTrmp.Common.Model.People> skillPeoples = skillEnumerble.ToList();

            // The report year is passed here. The program list then limits the implementations
            // below.
            var programs = ImplementProcess.TrainingProgram.Search<TrainingProgramModel>(CustomerToken, null, null, null, null, null, null, null, null, null, 1, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, YearInfo, null, null, null, null, 0, null, null, null, null);
            // Off-the-job programs are those whose CourseName node equals 脱产. Their
            // implementations feed the headcount and person-day columns, and every other
            // implementation of the year feeds the other columns.
            List<TrainingProgramModel> outPrograms = programs.Where(s => s.GetValueByXmlNodeName("CourseName") == "脱产").ToList();

            // All enrollment records for the customer, not yet limited to the year. They are
            // narrowed below.
            var impStuLis = TrainImplement.TrainImpStudent.Search<TrainImpStudentModel>(CustomerToken, null, null, null, null, null, null, null, null, null, null, null, 0, null);


            // Only implementations of the year's programs are kept, so the in-house figures below
            // cover the report year alone.
            var impLis = TrainImplement.TrainImplement.Search<TrainImplementModel>(CustomerToken, null, null, null, null, null, null, null, null, null, 1, 0, null, null, null, null, null, null, null, null, null).Where(t => programs.Exists(p => p.TrainingProgramId == t.TrainProgramId)).ToList();
            // impProjects and otherProjects split impLis with no overlap: each implementation goes
            // into exactly one of them.
            List<TrainImplementModel> impProjects = impLis.Where(t=>outPrograms.Exists(o=>o.TrainingProgramId==t.TrainProgramId)).ToList();
            List<TrainImplementModel> otherProjects = impLis.Where(t => !outPrograms.Exists(o => o.TrainingProgramId == t.TrainProgramId)).ToList();

            List<TrainImpStudentModel> impStuProjects = new List<TrainImpStudentModel>();
            // Enrollments in off-the-job implementations, before the per-implementation hour
            // threshold is applied in the loop below.
            List<TrainImpStudentModel> impStuProjectsUnfiltered = impStuLis.Where(s=>impProjects.Exists(o=>o.ImpId==s.TrainImpId)).ToList();
            List<TrainImpStudentModel> impStuOtherProjects = new List<TrainImpStudentModel>();
            impStuOtherProjects = impStuLis.Where(s => otherProjects.Exists(o => o.ImpId == s.TrainImpId)).ToList();
            // Reassigned only after the two lists above are derived. Those lists are already
            // subsets of the year's implementations, so the reassignment does not change them.
            // From here on impStuLis holds every enrollment of the year's implementations.
            impStuLis = impStuLis.Where(s => impLis.Exists(o => o.ImpId == s.TrainImpId)).ToList();

            #endregion
            #region 变量
            // Person-time counts of in-house off-the-job training for management, professional and
            // skill staff, and (as sumSubNum) for dispatched staff. The loop below fills them.
            int s2D4 = 0;
            int s2D5 = 0;
            int s2D6 = 0;
            int? sumSubNum = 0;
            #endregion
            #region 行业管理人数

            // The loop works per implementation, keeping only enrollments with at least dayHour
            // class hours. A person counts once per implementation even if they have several
            // qualifying records there, because the counts filter people, not records. They count
            // again in each further implementation. For example, a manager with 8 or more hours in
            // two implementations adds 2 to s2D4.
            foreach (var item in impProjects)
            {
                var proModel = impStuProjectsUnfiltered.Where(s => item.ImpId == s.TrainImpId && s.CountClassHour >= dayHour).ToList();
                // impStuProjects collects only the enrollments that pass the threshold. The
                // person-day and trained-headcount figures below use this list.
                impStuProjects.AddRange(proModel);
                s2D4 = s2D4 + managePeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                s2D5 = s2D5 + professionalPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                s2D6 = s2D6 + skillPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                sumSubNum = sumSubNum + dispatchPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
            }

            #endregion

            #region 非行业

            // External training results. These go through two filters on begin and end time. Only
            // results that span at least one calendar day and have a company type code are kept.
            IEnumerable<TrainOutResultModel> E5totalNum = TrainOut.TrainOutResult.Search<TrainOutResultModel>(CustomerToken, null, null, null, null, null, 1, null, null, null, null, 0, null, null, null, null).Where(a=>a.BeginTime.HasValue);
            // The day span compares dates only. A course that starts and ends on the same date
            // gives 0 and is dropped, while one ending on the next date gives 1 and is kept.
            E5totalNum = E5totalNum.Where(a => a.EndTime.HasValue && (a.EndTime.Value.Date - a.BeginTime.Value.Date).TotalDays >= 1 && a.CompanyTypeCode != null).ToList();
            // The three lists split by substring of CompanyTypeCode: headquarters, in-system
            // enterprise, out-of-system enterprise. A code containing none of these stays out of
            // all three lists but still counts in E5totalNum.
            List<TrainOutResultModel> E5totalList = E5totalNum.Where(a => a.CompanyTypeCode.Contains("总部")).ToList();
            List<TrainOutResultModel> E5otherList = E5totalNum.Where(a => a.CompanyTypeCode.Contains("系统内企业")).ToList();
            List<TrainOutResultModel> E5systemOtherList = E5totalNum.Where(a => a.CompanyTypeCode.Contains("系统外企业")).ToList();
            #endregion

            #region 管理人员
            // External results are tied to people through Creator, and in-house enrollments
            // through StudentId. Both are compared to Username.
            var E5E6 = E5totalList.Where(h => managePeoples.Exists(c => c.Username == h.Creator)).Count();
            var E5E7 = s2D4;
            var E5E8 = E5otherList.Where(p => managePeoples.Exists(c => c.Username == p.Creator)).Count();
            var E5E9 = E5systemOtherList.Where(p => managePeoples.Exists(c => c.Username == p.Creator)).Count();
            // Total trainee count for management: headquarters, own enterprise (in-house),
            // in-system and out-of-system.
            var E5sum = E5E6 + E5E7 + E5E8 + E5E9;
            var manageStuList = impStuProjects.Where(p => managePeoples.Exists(c => c.Username == p.StudentId)).ToList();
            // Trained headcount adds distinct in-house trainees to distinct creators of external
            // results. Someone with both kinds of training is counted once on each side.
            var manageTrainNum = manageStuList.GroupBy(s => s.StudentId).Count() + E5totalNum.Where(a => managePeoples.Exists(c => c.Username == a.Creator)).GroupBy(a => a.Creator).Count();
            //每天的总培训量
            var manageTrainDays = Math.Round(manageStuList.Sum(a => a.CountClassHour).Value / dayHour, 2);
            var manageStuOEnumerble = impStuOtherProjects.Where(o => managePeoples.Exists(c => c.Username == o.StudentId));
            var manageOtherTimes = manageStuOEnumerble.Count();
            // Other training covers enrollments in non-off-the-job implementations with no hour
            // threshold. Its days use the same hours-per-day divisor, so 16 hours with dayHour 8
            // gives 2.
            var manageOtherDays = Math.Round(Convert.ToDecimal(manageStuOEnumerble.ToList().Sum(a => a.CountClassHour) / dayHour), 2);
            var manageImpStu = impStuLis.Where(p => managePeoples.Exists(a => a.Username == p.StudentId)).ToList();
            var manageImpTimes = manageImpStu.Count;
            // Implementation figures cover every enrollment of the year regardless of course type.
            // Times is the record count and Num the distinct students.
            var manageImpNum = manageImpStu.GroupBy(a => a.StudentId).Count();
            #endregion
            #region 专业技术
            // The professional block repeats the management derivation with professionalPeoples.
            var e4E6 = E5totalList.Where(h => professionalPeoples.Exists(c => c.Username == h.Creator)).Count();
            var e4E7 = s2D5;
            var e4E8 = E5otherList.Where(p => professionalPeoples.Exists(c => c.Username == p.Creator)).Count();
            var e4E9 = E5systemOtherList.Where(p => professionalPeoples.Exists(c => c.Username == p.Creator)).Count();
            var E4ESum = e4E6 + e4E7 + e4E8 + e4E9;
            var professiTotDur = impStuProjects.Where(p => professionalPeoples.Exists(c => c.Username == p.StudentId));
            var professionalTrainNum = professiTotDur.GroupBy(s => s.StudentId).Count() + E5totalNum.Where(a => professionalPeoples.Exists(c => c.Username == a.Creator)).GroupBy(a => a.Creator).Count();
            // For example, 12 qualifying hours with dayHour 6 gives 2 person-days.
            var professionalTrainDays = Math.Round(professiTotDur.Sum(a => a.CountClassHour).Value / dayHour, 2);
            var e4I4 = impStuOtherProjects.Where(o => professionalPeoples.Exists(c => c.Username == o.StudentId));
            var professionalOtherTimes = e4I4.Count();
            var professionalOtherDays = Math.Round(Convert.ToDecimal(e4I4.ToList().Sum(a => a.CountClassHour) / dayHour), 2);
            var professionalImpStu = impStuLis.Where(p => professionalPeoples.Exists(a => a.Username == p.StudentId)).ToList();
            var professionalImpTimes = professionalImpStu.Count;
            var professionalImpNum = professionalImpStu.GroupBy(a => a.StudentId).Count();
            #endregion
            #region 技能操作
            // The skill block repeats the same derivation with skillPeoples.
            var e5E6 = E5totalList.Where(h => skillPeoples.Exists(c => c.Username == h.Creator)).Count();
            var e5E7 = s2D6;
            var e5E8 = E5otherList.Where(p => skillPeoples.Exists(c => c.Username == p.Creator)).Count();
            var e5E9 = E5systemOtherList.Where(p => skillPeoples.Exists(c => c.Username == p.Creator)).Count();
            var E5ESum = e5E6 + e5E7 + e5E8 + e5E9;
            var skillTotDur = impStuProjects.Where(p => skillPeoples.Exists(c => c.Username == p.StudentId));
            var skillTrainNum = skillTotDur.GroupBy(s => s.StudentId).Count() + E5totalNum.Where(a => skillPeoples.Exists(c => c.Username == a.Creator)).GroupBy(a => a.Creator).Count();
            var skillTrainDays = Math.Round(skillTotDur.Sum(a => a.CountClassHour).Value / dayHour, 2);
            var e5I4 = impStuOtherProjects.Where(o => skillPeoples.Exists(c => c.Username == o.StudentId));
            var skillOtherTimes = e5I4.Count();
            var skillOtherDays = Math.Round(Convert.ToDecimal(e5I4.ToList().Sum(a => a.CountClassHour) / dayHour), 2);
            var skillImpStu = impStuLis.Where(p => skillPeoples.Exists(a => a.Username == p.StudentId)).ToList();
            var skillImpTimes = skillImpStu.Count;
            var skillImpNum = skillImpStu.GroupBy(a => a.StudentId).Count();
            #endregion
            // Row order and Ids drive the switch below and the label handling after it.
            // WriteData's merges expect these five rows in this order.
            var result = new List<CellName>() { new CellName() {
                Id=1,
                Name="合同制员工"
            }, new CellName() {
                Id=2,
                Name="管理人员"
            }, new CellName() {
                Id=3,
                Name="专业技术人员"
            }, new CellName() {
                Id=4,
                Name="技能操作人员"
            }, new CellName() {
                Id=5,
                Name="派遣制人员"
            } };
            DataRow row;

            StatisticType st;
            #region 数据行
            foreach (var item in result)
            {
                row = TableValue.NewRow();
                // A fresh StatisticType per row. When a row's group is empty its case is skipped,
                // so the int fields stay 0 and the nullable ones stay null and are written as
                // empty cells.
                st = new StatisticType();
                #region 获取行列数据
                switch (item.Id)
                {
                    case 1:
                        // The contract-employee row sums the three work-type groups. Its TotalNum
                        // is therefore the sum of the group sizes rather than People1.Count.
                        if (People1.Count > 0)
                        {

                            st.TotalNum = managePeoples.Count + professionalPeoples.Count + skillPeoples.Count;
                            st.TrainNum = manageTrainNum + professionalTrainNum + skillTrainNum;
                            st.TrainTimes = E5sum + E4ESum + E5ESum;
                            st.JoinHeadTimes = E5E6 + e4E6 + e5E6;
                            st.JoinEnterpriseTimes = E5E7 + e4E7 + e5E7;
                            st.JoinSystemInnerTimes = E5E8 + e4E8 + e5E8;
                            st.JoinSystemOutTimes = E5E9 + e4E9 + e5E9;
                            st.TrainDays = manageTrainDays + professionalTrainDays + skillTrainDays;
                            st.OtherTrainTimes = manageOtherTimes + professionalOtherTimes + skillOtherTimes;
                            st.OtherTrainDays = manageOtherDays + professionalOtherDays + skillOtherDays;
                            st.ImpStuNum = manageImpNum + professionalImpNum + skillImpNum;
                            st.ImpStuTimes = manageImpTimes + professionalImpTimes + skillImpTimes;
                        }
                        break;
                    case 2:
                        if (managePeoples.Count > 0)
                        {
                            st.TotalNum = managePeoples.Count();
                            st.TrainNum = manageTrainNum;
                            st.TrainTimes = E5sum;
                            st.JoinHeadTimes = E5E6;
                            st.JoinEnterpriseTimes = E5E7;
                            st.JoinSystemInnerTimes = E5E8;
                            st.JoinSystemOutTimes = E5E9;
                            st.TrainDays = manageTrainDays;
                            st.OtherTrainTimes = manageOtherTimes;
                            st.OtherTrainDays = manageOtherDays;
                            st.ImpStuNum = manageImpNum;
                            st.ImpStuTimes = manageImpTimes;
                        }
                        break;
                    case 3:
                        if (professionalPeoples.Count > 0)
                        {
                            st.TotalNum = professionalPeoples.Count();
                            st.TrainNum = professionalTrainNum;
                            st.TrainTimes = E4ESum;
                            st.JoinHeadTimes = e4E6;
                            st.JoinEnterpriseTimes = e4E7;
                            st.JoinSystemInnerTimes = e4E8;
                            st.JoinSystemOutTimes = e4E9;
                            st.TrainDays = professionalTrainDays;
                            st.OtherTrainTimes = professionalOtherTimes;
                            st.OtherTrainDays = professionalOtherDays;
                            st.ImpStuNum = professionalImpNum;
                            st.ImpStuTimes = professionalImpTimes;
                        }
                        break;
                    case 4:
                        if (skillPeoples.Count > 0)
                        {
                            st.TotalNum = skillPeoples.Count();
                            st.TrainNum = skillTrainNum;
                            st.TrainTimes = E5ESum;
                            st.JoinHeadTimes = e5E6;
                            st.JoinEnterpriseTimes = e5E7;
                            st.JoinSystemInnerTimes = e5E8;
                            st.JoinSystemOutTimes = e5E9;
                            st.TrainDays = skillTrainDays;
                            st.OtherTrainTimes = skillOtherTimes;
                            st.OtherTrainDays = skillOtherDays;
                            st.ImpStuNum = skillImpNum;
                            st.ImpStuTimes = skillImpTimes;
                        }
                        break;
                    case 5:
                        // The dispatched row uses the second people search. Its in-house
                        // person-time count comes from sumSubNum, collected in the earlier loop.
                        if (dispatchPeoples.Count > 0)
                        {
                            var dispatchEnum = E5totalList.Where(h => dispatchPeoples.Exists(c => c.Username == h.Creator));
                            var dispatchDispatchs = E5otherList.Where(p => dispatchPeoples.Exists(c => c.Username == p.Creator));
                            var dispatchUserDispatchTrainOuts = E5systemOtherList.Where(p => dispatchPeoples.Exists(c => c.Username == p.Creator));

                            var e6E5 = dispatchEnum.Count() + sumSubNum + dispatchDispatchs.Count() + dispatchUserDispatchTrainOuts.Count();

                            var dispatchImpStu = impStuProjects.Where(p => dispatchPeoples.Exists(c => c.Username == p.StudentId)).ToList();
                            var dispatchImpStuOther = impStuOtherProjects.Where(o => dispatchPeoples.Exists(c => c.Username == o.StudentId));
                            st.TotalNum = dispatchPeoples.Count();
                            // Unlike the other groups, this trained headcount counts distinct
                            // in-house trainees only. No external creators are added.
                            st.TrainNum = dispatchImpStu.GroupBy(s => s.StudentId).Count();
                            st.TrainTimes = e6E5.Value;
                            st.JoinHeadTimes = dispatchEnum.Count();
                            st.JoinEnterpriseTimes = sumSubNum.Value;
                            st.JoinSystemInnerTimes = dispatchDispatchs.Count();
                            st.JoinSystemOutTimes = dispatchUserDispatchTrainOuts.Count();
                            st.TrainDays = Math.Round(dispatchImpStu.Sum(a => a.CountClassHour).Value / dayHour, 2);
                            st.OtherTrainTimes = dispatchImpStuOther.Count();
                            st.OtherTrainDays = Math.Round(dispatchImpStuOther.Sum(a => a.CountClassHour).Value / dayHour, 2);
                            var dispatchAllImpStu = impStuLis.Where(p => dispatchPeoples.Exists(a => a.Username == p.StudentId)).ToList();
                            st.ImpStuNum = dispatchAllImpStu.GroupBy(a => a.StudentId).Count();
                            st.ImpStuTimes = dispatchAllImpStu.Count;
                        }
                        break;
                }
                #endregion
                // Only the first and last rows fill the 项目 column. The three group rows leave it
                // blank, so the merged column A cell above them holds the contract-employee label.
                // The dispatched row spans both label columns.
                if (item.Id == 1 || item.Id == 5)
                {
                    row.SetField("项目", item.Name);
                    row.SetField("项目1", item.Name);

                }
                else
                {
                    row.SetField("项目1", item.Name);

                }
                // The row Id doubles as the number shown in the number column.
                row.SetField("编号", item.Id);
                row.SetField("培训情况", st.TotalNum);
                row.SetField("培训情况0", st.TrainNum);
                row.SetField("培训情况1", st.TrainTimes);
                row.SetField("培训情况2", st.JoinHeadTimes);
                row.SetField("培训情况3", st.JoinEnterpriseTimes);
                row.SetField("培训情况4", st.JoinSystemInnerTimes);
                row.SetField("培训情况5", st.JoinSystemOutTimes);
                row.SetField("培训情况6", st.TrainDays);
                row.SetField("培训情况7", st.OtherTrainTimes);
                row.SetField("培训情况8", st.OtherTrainDays);
                row.SetField("培训情况9", st.ImpStuNum);
                row.SetField("培训情况10", st.ImpStuTimes);
                TableValue.Rows.Add(row);

            }


            #endregion
            return true;
        }
        /// <summary>
        ///写数据
        /// </summary>
        protected override bool WriteData()
        {
            //大标题
            Helper.MergeCells(0, 3, 0, 1);
            // The merge arguments are read as first row, last row, first column, last column.
            // Sheet row 0 precedes the three heading rows from PrepareData, so data rows occupy 4
            // to 8. This merge joins both label columns of the dispatched row (row 8). The one
            // above covers the label columns of every row before the data.
            Helper.MergeCells(8, 8, 0, 1);
            Helper.MergeCells(0, 3, 2, 2);
            // Column A from the contract-employee row (4) through the skill row (7) becomes one
            // cell, which shows the label filled only in row 4.
            Helper.MergeCells(4, 7, 0, 0);
            //行合并
            Helper.MergeCells(0, 0, 3, 14);
            // Spans the off-the-job heading cells (columns E to K) on the first heading row.
            Helper.MergeCells(1, 1, 4, 10);
            //合并三行
            Helper.MergeCells(1, 3, 3, 3);
            Helper.MergeCells(2, 3, 4, 4);
            Helper.MergeCells(2, 3, 5, 5);
            Helper.MergeCells(2, 3, 10, 10);
            Helper.MergeCells(2, 3, 11, 11);
            //合并
            Helper.MergeCells(1, 1, 11, 12);
            Helper.MergeCells(2, 3, 13, 13);
            Helper.MergeCells(2, 3, 14, 14);
            // Merges the heading above the four trainee-count breakdown columns (G to J), which
            // are labeled individually on the next row.
            Helper.MergeCells(2, 2, 6, 9);
            //单元格高度
            Helper.SetRowHeight(1, 500);
            Helper.SetDefaultHeightWidth(5120, 400);
            //数据输出列宽
            Helper.SetColWidth("A", 3840);
            //类别
            Helper.SetColWidth("B", 3840);
            Helper.SetColWidth("C", 3840);
            Helper.SetColWidth("D", 3840);
            Helper.SetColWidth("E", 3840);
            Helper.SetColWidth("F", 5120);
            Helper.SetColWidth("G", 5120);
            Helper.SetColWidth("H", 5632);
            Helper.SetColWidth("I", 6400);
            Helper.SetColWidth("J", 6400);
            Helper.SetColWidth("K", 6400);
            Helper.SetColWidth("L", 5120);
            Helper.SetColWidth("M", 6400);
            // Writes TableValue starting at A1. The merges and widths above are set before the
            // data is written.
            Helper.WriteData(TableValue, "A1", true, RawData);
            if (!string.IsNullOrWhiteSpace(TableValue.TableName))
            {
                // The sheet is renamed only when the table has a non-blank name, trimmed.
                Helper.ChangeSheetName(TableValue.TableName.Trim());
            }

            NpoiHelper = Helper as TortaVia.Office.Excel.NPOI.Helper;
            // Row 0, column D is the start of the merged title span across columns D to O. It gets
            // a centered bold 18-point font from a new workbook font.
            var aCell = NpoiHelper.GetCell(0, 3, false);
            var existStyle = NpoiHelper.GetCellStyle();
            existStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            existStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            NPOI.SS.UserModel.IFont font = NpoiHelper.Workbook.CreateFont();
            font.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
            font.FontHeightInPoints = 18;
            existStyle.SetFont(font);
            aCell.CellStyle = existStyle;

            // The merged label block (A to B) and number block (C) at the top are centered both
            // ways without a font change.
            var aCell1 = NpoiHelper.GetCell(0, 0, false);
            var existStyle1 = NpoiHelper.GetCellStyle();
            existStyle1.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            existStyle1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            aCell1.CellStyle = existStyle1;

            var aCell2 = NpoiHelper.GetCell(0, 2, false);
            var existStyle2 = NpoiHelper.GetCellStyle();
            existStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            existStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            aCell2.CellStyle = existStyle2;

            return true;
        }
        /// <summary>
        /// Pairs a row's Id, used for the switch and the number column, with its display label.
        /// </summary>
        private class CellName
        {
            public int Id { set; get; }
            public string Name { set; get; }
        }
        /// <summary>
        /// Holds one data row's figures in column order. Int fields default to 0 and the nullable
        /// fields to null when a group is empty.
        /// </summary>
        private class StatisticType
        {
            public int TotalNum { set; get; }
            public int TrainNum { set; get; }
            public int TrainTimes { set; get; }
            public int JoinHeadTimes { set; get; }
            public int JoinEnterpriseTimes { set; get; }
            public int JoinSystemInnerTimes { set; get; }
            public int JoinSystemOutTimes { set; get; }
            /// <summary>
            /// Person-days rounded to two decimals.
            /// </summary>
            public decimal? TrainDays { set; get; }
            public int OtherTrainTimes { set; get; }
            public decimal? OtherTrainDays { set; get; }
            /// <summary>
            /// Distinct students and total enrollment records across all of the year's
            /// implementations.
            /// </summary>
            public int? ImpStuNum { set; get; }
            public int? ImpStuTimes { set; get; }
        }
    }
}
