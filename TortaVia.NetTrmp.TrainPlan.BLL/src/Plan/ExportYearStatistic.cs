/*
 * Builds a yearly staff-training statistics sheet. PrepareData fills TableValue with three header
 * rows and five statistic rows, and WriteData merges header cells, sizes columns, writes that same
 * table from A1 and centres or bolds a few cells. Staff from a people search are split by
 * LaborCategory into contract staff (0 or 1) and dispatched staff (2), and contract staff are
 * split again by WorkType text. The year's training implementations and their students, plus
 * external training records and their results, are then counted per group into headcounts,
 * attendances and person-days. The person-day totals are shared nullable accumulators that both
 * the implementation loop and the external-record loop add into before any data row is written.
 */
using TortaVia.NetTrmp.Common.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static TortaVia.Office.Excel.NPOI.Helper;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// 人力资源处集团所属企业职工培训情况统计表
    /// </summary>
    public class ExportYearStatistic : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Passed to the program, implementation, student and external-training searches and to
        /// GetModel; the people search does not receive it.
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// Assigned only in WriteData, by an `as` cast of Helper, so it has no value before that
        /// point.
        /// </summary>
        private TortaVia.Office.Excel.NPOI.Helper NpoiHelper { get; set; }


        /// <summary>
        /// Works in a fixed order: 13 columns, three header rows, then one data row per statistic
        /// group. It returns true and has no failure path of its own.
        /// </summary>
        protected override bool PrepareData()
        {
            // A new table replaces any earlier one, so a second call does not append to old rows.
            this.TableValue = new System.Data.DataTable();
            TableValue.Columns.Add("项目");
            TableValue.Columns.Add("项目1");
            TableValue.Columns.Add("编号");
            TableValue.Columns.Add("培训情况");
            // Adds 培训情况0 to 培训情况8. With the four named columns this gives 4 + 9 = 13 columns,
            // indices 0 to 12, the same span that WriteData's merges cover.
            for (int i = 0; i < 9; i++)
            {
                TableValue.Columns.Add("培训情况" + i);
            }
            // First header row. Several columns get the same or only suffix-differing text because
            // they sit inside one merged range, where a sheet shows only the top-left cell's
            // value.
            var newRow = TableValue.NewRow();
            newRow.SetField("项目", string.Empty);
            newRow.SetField("编号", string.Empty);
            newRow.SetField("培训情况", "期末人数");
            newRow.SetField("培训情况0", "脱产（1天及以上）");
            // Suffixes 1 to 6 go into columns 5 to 10, which WriteData merges into one range with
            // column 4 on this header row, so only column 4's label is shown.
            for (int i = 1; i < 7; i++)
            {
                newRow.SetField("培训情况" + i, "脱产（1天及以上）" + i);
            }
            // Columns 11 and 12 share one label and are merged on this header row.
            newRow.SetField("培训情况7", "其他");
            newRow.SetField("培训情况8", "其他");
            TableValue.Rows.Add(newRow);
            // Second header row. Columns 4, 5, 10, 11 and 12 are merged vertically with the third
            // header row, and columns 6 to 9 are merged across as one group label.
            var newRow1 = TableValue.NewRow();
            newRow1.SetField("项目", string.Empty);
            newRow1.SetField("编号", string.Empty);
            // Column 3 repeats the same text on all three header rows because WriteData merges it
            // vertically across them.
            newRow1.SetField("培训情况", "期末人数");
            newRow1.SetField("培训情况0", "培训人数合计");
            newRow1.SetField("培训情况1", "培训人次合计");
            newRow1.SetField("培训情况2", "培训人次合计");
            for (int i = 3; i < 6; i++)
            {
                newRow1.SetField("培训情况" + i, "培训人次合计" + i);
            }
            newRow1.SetField("培训情况6", "总培训量（人·天）");
            newRow1.SetField("培训情况7", "培训人次合计");
            newRow1.SetField("培训情况8", "总培训量（人·天）");
            TableValue.Rows.Add(newRow1);
            // Third header row. It labels only columns 6 to 9, the sub-columns under the group
            // label. Columns 10 to 12 stay unset because they lie under vertical merges.
            var newRow2 = TableValue.NewRow();
            newRow2.SetField("项目", string.Empty);
            newRow2.SetField("编号", string.Empty);
            newRow2.SetField("培训情况", "期末人数");
            newRow2.SetField("培训情况0", "培训人数合计");
            newRow2.SetField("培训情况1", "培训人次合计");
            newRow2.SetField("培训情况2", "参加总部培训人次");
            newRow2.SetField("培训情况3", "参加本企业培训人次");
            newRow2.SetField("培训情况4", "参加系统内企业培训人次");
            newRow2.SetField("培训情况5", "参加系统外培训人次");
            TableValue.Rows.Add(newRow2);
            // Field<int> throws on a DBNull value, so each row this search returns needs
            // LaborCategory filled for the filters below to work.
            var table = TortaVia.NetTrmp.Common.BLL.People.Search(null, null, null, false, null, null, null, false, null, false, true);
            // LaborCategory 0 and 1 make up contract staff and 2 makes up dispatched staff. Any
            // other value falls into neither list and is counted nowhere.
            var workCategoryTable = table.AsEnumerable().Where(a => a.Field<int>("LaborCategory") == 0 || a.Field<int>("LaborCategory") == 1);
            // Only Username and WorkType are copied, because these are the only fields the
            // matching below uses.
            var peoples = new List<People>();
            foreach (var workRow in workCategoryTable)
            {
                People people = new People();
                people.Username = workRow.Field<string>("Username");
                people.WorkType = workRow.Field<string>("WorkType");
                peoples.Add(people);
            }
            var dispatchWork = table.AsEnumerable().Where(a => a.Field<int>("LaborCategory") == 2);
            var dispatchPeoples = new List<People>();
            foreach (var workRow in dispatchWork)
            {
                People people = new People();
                people.Username = workRow.Field<string>("Username");
                people.WorkType = workRow.Field<string>("WorkType");
                dispatchPeoples.Add(people);
            }
            // Matching is by substring, so a contract employee whose WorkType contains none of the
            // three texts is in no group, and one that contains two is in both. WorkType must be
            // non-null here because Contains is called on it.
            var managePeoples = peoples.Where(c => c.WorkType.Contains("管理")).ToList();
            var professionalPeoples = peoples.Where(c => c.WorkType.Contains("专业技术")).ToList();
            var skillPeoples = peoples.Where(c => c.WorkType.Contains("技能操作")).ToList();


            // Only this search takes the year. Implementations and their students are tied to the
            // year later, by matching TrainProgramId against these programs.
            var programs = TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.TrainingProgram.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram>(CustomerToken, YearInfo: YearInfo);
            // Full-time programs are those whose CourseName form node equals this exact text; the
            // comparison is ordinal and whole-string.
            var outPrograms = programs.Where(s => ((TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase)s).GetValueByXmlNodeName("CourseName") == "脱产").ToList();

            // The student and implementation searches are unfiltered apart from the token; the
            // year filter comes from the program matching below.
            var tempStudents = TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.TrainImpStudent.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent>(CustomerToken);
            var tempImpProjects = TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.TrainImplement.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement>(CustomerToken);
            var tempOtherProjects = TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.TrainImplement.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement>(CustomerToken);

            // Implemented projects are split by whether their program is in the full-time list;
            // the others count only when their program is of the report year.
            var impProjects = tempImpProjects.Where(t => outPrograms.Exists(o => o.TrainingProgramId == t.TrainProgramId)).ToList();
            // A non-full-time implementation counts only if its program belongs to the year's
            // programs. An implementation with no matching program is in neither list.
            var otherProjects = tempOtherProjects.Where(t => !outPrograms.Exists(o => o.TrainingProgramId == t.TrainProgramId) && programs.Exists(p => p.TrainingProgramId == t.TrainProgramId)).ToList();
            // Students of full-time implementations lasting one day or more. They feed every
            // head-count and attendance figure for full-day training.
            var fullDayStudents = new List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent>();
            var impStudents = tempStudents.Where(s => impProjects.Exists(o => o.ImpId == s.TrainImpId)).ToList();
            // Students of full-time implementations shorter than a day; all non-full-time students
            // are appended after the loop.
            var impOtherStudents = new List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent>();
            var otherProjectStudents = tempStudents.Where(s => otherProjects.Exists(o => o.ImpId == s.TrainImpId)).ToList();

            //脱岗总培训量
            int? manageDays = 0, professionalDays = 0, skillDays = 0, dispatchDays = 0;
            //非脱岗总培训量
            int? otherManageDays = 0, otherProfessionalDays = 0, otherSkillDays = 0, otherDispatchDays = 0;
            // Each implementation re-reads its program by id. One with no program, or any when the
            // student search returned nothing, adds no days.
            foreach (var pro in impProjects.Concat(otherProjects))
            {
                var program = TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.TrainingProgram.GetModel(CustomerToken, pro.TrainProgramId);
                if (program != null)
                {
                    if (tempStudents.Count > 0)
                    {
                        var beginTime = program.BeginTime;
                        var endTime = program.EndTime;
                        var days = (endTime - beginTime);
                        // Both BeginTime and EndTime must be set on a full-time program, because
                        // reading Value on an empty nullable difference throws; a program that is
                        // not full-time adds no days without them.
                        if (days == null && !impProjects.Contains(pro)) continue;
                        // TotalDays is fractional and Convert.ToInt32 rounds half to even. For
                        // example, 1.5 days gives 2, 2.5 gives 2 and 0.4 gives 0.
                        var dayInfo = days.Value.TotalDays;
                        var dayIntInfo = Convert.ToInt32(dayInfo);
                        // Only full-time students are taken here, so for a non-full-time
                        // implementation this list is empty and the branch below adds zero.
                        var proModel = impStudents.Where(s => pro.ImpId == s.TrainImpId).ToList();
                        // Program length decides the branch. Begin Monday 09:00 to Wednesday 09:00
                        // is 2.0 days, so each matched person adds 2. A same-day 09:00 to 17:00
                        // program is about 0.33 days and goes to the else branch.
                        if (dayInfo == 1 || dayInfo > 1)
                        {
                            fullDayStudents.AddRange(proModel);
                            // Iterates people rather than enrollments, so a person enrolled twice
                            // in one implementation adds the day count once. Someone in two
                            // WorkType groups adds to both.
                            var manageCount = managePeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            manageDays += manageCount * dayIntInfo;
                            var professionalCount = professionalPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            professionalDays += professionalCount * dayIntInfo;
                            var skillCount = skillPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            skillDays += skillCount * dayIntInfo;
                            var dispatchCount = dispatchPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            dispatchDays += dispatchCount * dayIntInfo;
                        }
                        else
                        {
                            // A full-time implementation under one day counts as other training,
                            // with one day per distinct person whatever its actual length.
                            impOtherStudents.AddRange(proModel);
                            var otherManageCount = managePeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherManageDays += otherManageCount * 1;
                            var otherProfessionalCount = professionalPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherProfessionalDays += otherProfessionalCount * 1;
                            var otherSkillCount = skillPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherSkillDays += otherSkillCount * 1;
                            var otherDispatchCount = dispatchPeoples.Where(c => proModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherDispatchDays += otherDispatchCount * 1;
                        }

                        {
                            // Does the work for non-full-time implementations, since this list is
                            // empty for full-time ones. It uses the rounded length, so a 0.4-day
                            // program adds 0 person-days.
                            var proOtherModel = otherProjectStudents.Where(s => pro.ImpId == s.TrainImpId).ToList();
                            var otherManageCount = managePeoples.Where(c => proOtherModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherManageDays += otherManageCount * dayIntInfo;
                            var otherProfessionalCount = professionalPeoples.Where(c => proOtherModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherProfessionalDays += otherProfessionalCount * dayIntInfo;
                            var otherSkillCount = skillPeoples.Where(c => proOtherModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherSkillDays += otherSkillCount * dayIntInfo;
                            var otherDispatchCount = dispatchPeoples.Where(c => proOtherModel.Exists(p => p.StudentId == c.Username)).Count();
                            otherDispatchDays += otherDispatchCount * dayIntInfo;
                        }
                    }
                }
            }
            // Runs after the loop, so non-full-time students count in other-attendance totals next
            // to short full-time ones.
            impOtherStudents.AddRange(otherProjectStudents);

            // Neither external search takes the year, so every external record for the token is
            // counted.
            var trainOutGraduaResults = TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew.TrainOutResultNew.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew>(CustomerToken);
            var trainDatasTable = TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew.TrainOutNew.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew>(CustomerToken);
            //脱岗
            trainDatasTable?.ForEach(res =>
            {
                var dec = trainOutGraduaResults.Where(s => s.TrainOutId == res.TrainOutId).FirstOrDefault();
                if (dec != null)
                {
                    if (managePeoples.Exists(c => c.Username == res.Username))
                    {
                        manageDays = manageDays + dec.TrainDay;
                    }
                    else if (professionalPeoples.Exists(c => c.Username == res.Username))
                    {
                        professionalDays = professionalDays + dec.TrainDay;
                    }
                    else if (skillPeoples.Exists(c => c.Username == res.Username))
                    {
                        skillDays = skillDays + dec.TrainDay;
                    }
                    else if (dispatchPeoples.Exists(c => c.Username == res.Username))
                    {
                        dispatchDays = dispatchDays + dec.TrainDay;
                    }
                }
                else
                {
                    // TimeSpan.Days drops the fraction, so 2 days 20 hours counts as 2.
                    var sss = (res.EndTime - res.BeginTime).Days;
                    if (managePeoples.Exists(c => c.Username == res.Username))
                    {
                        manageDays = manageDays + sss;
                    }
                    else if (professionalPeoples.Exists(c => c.Username == res.Username))
                    {
                        professionalDays = professionalDays + sss;
                    }
                    else if (skillPeoples.Exists(c => c.Username == res.Username))
                    {
                        skillDays = skillDays + sss;
                    }
                    else if (dispatchPeoples.Exists(c => c.Username == res.Username))
                    {
                        dispatchDays = dispatchDays + sss;
                    }
                }
            }
           );
            // Records are split by the ProjCompany of any result with the same TrainOutId. The two
            // outside values share one bucket, and a record with no result or another value is in
            // no bucket.
            var trainGraduaResults = trainDatasTable.Where(t => trainOutGraduaResults.Exists(r => r.ProjCompany == "集团公司" && t.TrainOutId == r.TrainOutId)).ToList();
            var trainPrivateGraduaResults = trainDatasTable.Where(t => trainOutGraduaResults.Exists(r => r.ProjCompany == "公司培训中心" && t.TrainOutId == r.TrainOutId)).ToList();
            var trainSystemGraduaResults = trainDatasTable.Where(t => trainOutGraduaResults.Exists(r => r.ProjCompany == "系统内其他直属单位" && t.TrainOutId == r.TrainOutId)).ToList();
            var trainSocietyGraduaResults = trainDatasTable.Where(t => trainOutGraduaResults.Exists(r => (r.ProjCompany == "外部上级部门" || r.ProjCompany == "外部社会举办") && t.TrainOutId == r.TrainOutId)).ToList();

            // Management figures follow. Head-office count is external records only. The
            // enterprise count adds company-centre records to full-day enrollments.
            var allManageOutHeadNum = trainGraduaResults.Where(h => managePeoples.Exists(c => c.Username == h.Username)).Count();
            var allManageOutPrivateNum = trainPrivateGraduaResults.Where(p => managePeoples.Exists(c => c.Username == p.Username)).Count() + fullDayStudents.Where(p => managePeoples.Exists(c => c.Username == p.StudentId)).Count();
            var allManageJointSystemInnerNum = trainSystemGraduaResults.Where(p => managePeoples.Exists(c => c.Username == p.Username)).Count();
            var allManageJointSystemOutNum = trainSocietyGraduaResults.Where(p => managePeoples.Exists(c => c.Username == p.Username)).Count();
            // Attendances are full-day enrollments plus every external record, including records
            // with no result. For example, a manager with two full-day enrollments and one
            // external record adds 3.
            var manageTrainTimes = fullDayStudents.Where(p => managePeoples.Exists(c => c.Username == p.StudentId)).Count() + trainDatasTable.Where(p => managePeoples.Exists(c => c.Username == p.Username)).Count();
            // Distinct StudentIds among full-day enrollments only. The manager above adds 1, and
            // someone trained only externally adds 0.
            var manageTrainNum = fullDayStudents.GroupBy(s => s.StudentId).Where(p => managePeoples.Exists(c => c.Username == p.Key)).Count();
            // Counts each short full-time or non-full-time enrollment, so repeat enrollments of
            // one person each count.
            var manageOtherTrainTimes = impOtherStudents.Where(o => managePeoples.Exists(c => c.Username == o.StudentId)).Count();

            // Same derivations as the management figures, over the professional list.
            var allProfessionalOutHeadNum = trainGraduaResults.Where(h => professionalPeoples.Exists(c => c.Username == h.Username)).Count();
            var allProfessionalOutPrivateNum = trainPrivateGraduaResults.Where(p => professionalPeoples.Exists(c => c.Username == p.Username)).Count() + fullDayStudents.Where(p => professionalPeoples.Exists(c => c.Username == p.StudentId)).Count();
            var allProfessionalJointSystemInnerNum = trainSystemGraduaResults.Where(p => professionalPeoples.Exists(c => c.Username == p.Username)).Count();
            var allProfessionalJointSystemOutNum = trainSocietyGraduaResults.Where(p => professionalPeoples.Exists(c => c.Username == p.Username)).Count();
            var professionalTrainTimes = fullDayStudents.Where(p => professionalPeoples.Exists(c => c.Username == p.StudentId)).Count() + trainDatasTable.Where(p => professionalPeoples.Exists(c => c.Username == p.Username)).Count();
            var professionalTrainNum = fullDayStudents.GroupBy(s => s.StudentId).Where(p => professionalPeoples.Exists(c => c.Username == p.Key)).Count();
            var professionalOtherTrainTimes = impOtherStudents.Where(o => professionalPeoples.Exists(c => c.Username == o.StudentId)).Count();

            // Same derivations as the management figures, over the skill list.
            var allSkillOutHeadNum = trainGraduaResults.Where(h => skillPeoples.Exists(c => c.Username == h.Username)).Count();
            var allSkillOutPrivateNum = trainPrivateGraduaResults.Where(p => skillPeoples.Exists(c => c.Username == p.Username)).Count() + fullDayStudents.Where(p => skillPeoples.Exists(c => c.Username == p.StudentId)).Count();
            var allSkillJointSystemInnerNum = trainSystemGraduaResults.Where(p => skillPeoples.Exists(c => c.Username == p.Username)).Count();
            var allSkillJointSystemOutNum = trainSocietyGraduaResults.Where(p => skillPeoples.Exists(c => c.Username == p.Username)).Count();
            var skillTrainTimes = fullDayStudents.Where(p => skillPeoples.Exists(c => c.Username == p.StudentId)).Count() + trainDatasTable.Where(p => skillPeoples.Exists(c => c.Username == p.Username)).Count();
            var skillTrainNum = fullDayStudents.GroupBy(s => s.StudentId).Where(p => skillPeoples.Exists(c => c.Username == p.Key)).Count();
            var skillOtherTrainTimes = impOtherStudents.Where(o => skillPeoples.Exists(c => c.Username == o.StudentId)).Count();

            // Id is written as the row number and picks the switch case. Name becomes the row
            // label.
            var statisticCells = new List<CellName>
            {
                new CellName { Id = 1, Name = "合同制员工" },
                new CellName { Id = 2, Name = "管理人员" },
                new CellName { Id = 3, Name = "专业技术人员" },
                new CellName { Id = 4, Name = "技能操作人员" },
                new CellName { Id = 5, Name = "派遣制人员" }
            };
            // Each pass adds one row. A group with no people keeps StatisticType's zero defaults.
            foreach (var item in statisticCells)
            {
                var newRow3 = TableValue.NewRow();
                var statisticType = new StatisticType();
                switch (item.Id)
                {
                    case 1:
                        {
                            // The contract-staff row sums only the three WorkType groups, not
                            // peoples. For example, 10 contract staff with 3 management, 4
                            // professional, 2 skill and 1 unmatched show a total of 9.
                            if (peoples.Count > 0)
                            {
                                statisticType.TotalNum = managePeoples.Count + professionalPeoples.Count + skillPeoples.Count;
                                statisticType.TrainNum = manageTrainNum + professionalTrainNum + skillTrainNum;
                                statisticType.TrainTimes = manageTrainTimes + professionalTrainTimes + skillTrainTimes;
                                statisticType.JoinHeadTimes = allManageOutHeadNum + allProfessionalOutHeadNum + allSkillOutHeadNum;
                                statisticType.JoinEnterpriseTimes = allManageOutPrivateNum + allProfessionalOutPrivateNum + allSkillOutPrivateNum;
                                statisticType.JoinSystemInnerTimes = allManageJointSystemInnerNum + allProfessionalJointSystemInnerNum + allSkillJointSystemInnerNum;
                                statisticType.JoinSystemOutTimes = allManageJointSystemOutNum + allProfessionalJointSystemOutNum + allSkillJointSystemOutNum;
                                statisticType.TrainDays = manageDays + professionalDays + skillDays;
                                statisticType.OtherTrainTimes = manageOtherTrainTimes + professionalOtherTrainTimes + skillOtherTrainTimes;
                                statisticType.OtherTrainDays = otherManageDays + otherProfessionalDays + otherSkillDays;
                            }
                        }
                        break;
                    case 2:
                        {
                            if (managePeoples.Count > 0)
                            {
                                statisticType.TotalNum = managePeoples.Count();
                                statisticType.TrainNum = manageTrainNum;
                                statisticType.TrainTimes = manageTrainTimes;
                                statisticType.JoinHeadTimes = allManageOutHeadNum;
                                statisticType.JoinEnterpriseTimes = allManageOutPrivateNum;
                                statisticType.JoinSystemInnerTimes = allManageJointSystemInnerNum;
                                statisticType.JoinSystemOutTimes = allManageJointSystemOutNum;
                                statisticType.TrainDays = manageDays;
                                statisticType.OtherTrainTimes = manageOtherTrainTimes;
                                statisticType.OtherTrainDays = otherManageDays;
                            }
                        }
                        break;
                    case 3:
                        {
                            if (professionalPeoples.Count > 0)
                            {
                                statisticType.TotalNum = professionalPeoples.Count();
                                statisticType.TrainNum = professionalTrainNum;
                                statisticType.TrainTimes = professionalTrainTimes;
                                statisticType.JoinHeadTimes = allProfessionalOutHeadNum;
                                statisticType.JoinEnterpriseTimes = allProfessionalOutPrivateNum;
                                statisticType.JoinSystemInnerTimes = allProfessionalJointSystemInnerNum;
                                statisticType.JoinSystemOutTimes = allProfessionalJointSystemOutNum;
                                statisticType.TrainDays = professionalDays;
                                statisticType.OtherTrainTimes = professionalOtherTrainTimes;
                                statisticType.OtherTrainDays = otherProfessionalDays;
                            }
                        }
                        break;
                    case 4:
                        {
                            if (skillPeoples.Count > 0)
                            {
                                statisticType.TotalNum = skillPeoples.Count();
                                statisticType.TrainNum = skillTrainNum;
                                statisticType.TrainTimes = skillTrainTimes;
                                statisticType.JoinHeadTimes = allSkillOutHeadNum;
                                statisticType.JoinEnterpriseTimes = allSkillOutPrivateNum;
                                statisticType.JoinSystemInnerTimes = allSkillJointSystemInnerNum;
                                statisticType.JoinSystemOutTimes = allSkillJointSystemOutNum;
                                statisticType.TrainDays = skillDays;
                                statisticType.OtherTrainTimes = skillOtherTrainTimes;
                                statisticType.OtherTrainDays = otherSkillDays;
                            }
                        }
                        break;
                    case 5:
                        {
                            if (dispatchPeoples.Count > 0)
                            {
                                // Dispatched figures are built only here. Unlike the other groups,
                                // attendances are the sum of the four organiser counts, so
                                // external records without a result are left out.
                                var dispatchHeadNum = trainGraduaResults.Where(h => dispatchPeoples.Exists(c => c.Username == h.Username)).Count();
                                var dispatchOutPrivateNum = trainPrivateGraduaResults.Where(p => dispatchPeoples.Exists(c => c.Username == p.Username)).Count() + fullDayStudents.Where(p => dispatchPeoples.Exists(c => c.Username == p.StudentId)).Count();
                                var dispatchJointSystemInnerNum = trainSystemGraduaResults.Where(p => dispatchPeoples.Exists(c => c.Username == p.Username)).Count();
                                var dispatchJointSystemOutNum = trainSocietyGraduaResults.Where(p => dispatchPeoples.Exists(c => c.Username == p.Username)).Count();
                                var dispatchTrainTimes = dispatchHeadNum + dispatchOutPrivateNum + dispatchJointSystemInnerNum + dispatchJointSystemOutNum;
                                var dispatchTrainNum = fullDayStudents.GroupBy(s => s.StudentId).Where(p => dispatchPeoples.Exists(c => c.Username == p.Key)).Count();
                                var dispatchOtherTrainTimes = impOtherStudents.Where(o => dispatchPeoples.Exists(c => c.Username == o.StudentId)).Count();
                                statisticType.TotalNum = dispatchPeoples.Count();
                                statisticType.TrainNum = dispatchTrainNum;
                                statisticType.TrainTimes = dispatchTrainTimes;
                                statisticType.JoinHeadTimes = dispatchHeadNum;
                                statisticType.JoinEnterpriseTimes = dispatchOutPrivateNum;
                                statisticType.JoinSystemInnerTimes = dispatchJointSystemInnerNum;
                                statisticType.JoinSystemOutTimes = dispatchJointSystemOutNum;
                                statisticType.TrainDays = dispatchDays;
                                statisticType.OtherTrainTimes = dispatchOtherTrainTimes;
                                statisticType.OtherTrainDays = otherDispatchDays;
                            }
                        }
                        break;
                }
                // Rows 1 and 5 also fill 项目. WorkType rows leave it empty because WriteData merges
                // column 0 down from the contract-staff row and across columns 0 to 1 on the
                // dispatched row.
                if (item.Id == 1 || item.Id == 5)
                {
                    newRow3.SetField("项目", item.Name);
                    newRow3.SetField("项目1", item.Name);
                }
                else
                {
                    newRow3.SetField("项目1", item.Name);
                }
                // Columns were added without a type and so hold strings, which makes these numbers
                // stored as text. A null day total is stored as DBNull.
                newRow3.SetField("编号", item.Id);
                newRow3.SetField("培训情况", statisticType.TotalNum);
                newRow3.SetField("培训情况0", statisticType.TrainNum);
                newRow3.SetField("培训情况1", statisticType.TrainTimes);
                newRow3.SetField("培训情况2", statisticType.JoinHeadTimes);
                newRow3.SetField("培训情况3", statisticType.JoinEnterpriseTimes);
                newRow3.SetField("培训情况4", statisticType.JoinSystemInnerTimes);
                newRow3.SetField("培训情况5", statisticType.JoinSystemOutTimes);
                newRow3.SetField("培训情况6", statisticType.TrainDays);
                newRow3.SetField("培训情况7", statisticType.OtherTrainTimes);
                newRow3.SetField("培训情况8", statisticType.OtherTrainDays);
                TableValue.Rows.Add(newRow3);
            }
            return true;
        }

        /// <summary>
        /// Lays out and writes the table PrepareData built. The merge coordinates assume the
        /// column-name row is written first as row 0, which puts the header rows on rows 1 to 3 and
        /// the data rows on 4 to 8.
        /// </summary>
        protected override bool WriteData()
        {
            // The ranges fit zero-based first-row, last-row, first-column, last-column arguments.
            // This one spans the first two columns across all four header rows.
            this.Helper.MergeCells(0, 3, 0, 1);
            this.Helper.MergeCells(8, 8, 0, 1);
            this.Helper.MergeCells(0, 3, 2, 2);
            // Column 0 across the contract-staff row and the three WorkType rows, rows 4 to 7.
            this.Helper.MergeCells(4, 7, 0, 0);
            // The column-name row over columns 3 to 12 shows one heading.
            this.Helper.MergeCells(0, 0, 3, 12);
            this.Helper.MergeCells(1, 1, 4, 10);
            this.Helper.MergeCells(1, 3, 3, 3);
            this.Helper.MergeCells(2, 3, 4, 4);
            this.Helper.MergeCells(2, 3, 5, 5);
            this.Helper.MergeCells(2, 3, 10, 10);
            this.Helper.MergeCells(1, 1, 11, 12);
            this.Helper.MergeCells(2, 3, 11, 11);
            this.Helper.MergeCells(2, 3, 12, 12);
            this.Helper.MergeCells(2, 2, 6, 9);

            // Row height is in twentieths of a point, so 25 * 20 makes 25 points. Widths are in
            // 1/256 of a character, so 256 * 15 is 15 characters wide.
            this.Helper.SetRowHeight(1, 25 * 20);
            this.Helper.SetDefaultHeightWidth(256 * 20, 20 * 20);
            this.Helper.SetColWidth("A", 256 * 15);
            this.Helper.SetColWidth("B", 256 * 15);
            this.Helper.SetColWidth("C", 256 * 15);
            this.Helper.SetColWidth("D", 256 * 15);
            this.Helper.SetColWidth("E", 256 * 15);
            this.Helper.SetColWidth("F", 256 * 20);
            this.Helper.SetColWidth("G", 256 * 20);
            this.Helper.SetColWidth("H", 256 * 22);
            this.Helper.SetColWidth("I", 256 * 25);
            this.Helper.SetColWidth("J", 256 * 25);
            this.Helper.SetColWidth("K", 256 * 25);
            this.Helper.SetColWidth("L", 256 * 20);
            this.Helper.SetColWidth("M", 256 * 25);
            // Writes from A1, the origin every merge and styled cell coordinate here assumes.
            this.Helper.WriteData(this.TableValue, "A1", true, this.RawData);

            // PrepareData creates the table without a name, so the sheet is renamed only if
            // TableName is set after that.
            if (!string.IsNullOrWhiteSpace(this.TableValue.TableName))
            {
                this.Helper.ChangeSheetName(this.TableValue.TableName.Trim());
            }

            // The cell at row 0, column 3 is the top-left of the merged heading range, so its
            // style is what the merged heading shows. A boldweight of 700 is bold.
            NpoiHelper = this.Helper as TortaVia.Office.Excel.NPOI.Helper;
            var cell = NpoiHelper.GetCell(0, 3, false);
            var cellStyle = NpoiHelper.GetCellStyle();
            cellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            NPOI.SS.UserModel.IFont font = NpoiHelper.Workbook.CreateFont();
            font.Boldweight = 700;
            font.FontHeightInPoints = 18;
            cellStyle.SetFont(font);
            cell.CellStyle = cellStyle;

            // Each cell styled from here is the top-left of a merged range, (0,0), (0,2), (4,0)
            // and (8,0), so these merged labels show centred in both directions.
            var cell1 = NpoiHelper.GetCell(0, 0, false);
            var cellStyle1 = NpoiHelper.GetCellStyle();
            cellStyle1.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            cellStyle1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cell1.CellStyle = cellStyle1;

            var cell2 = NpoiHelper.GetCell(0, 2, false);
            var cellStyle2 = NpoiHelper.GetCellStyle();
            cellStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            cellStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cell2.CellStyle = cellStyle2;
            var cell3 = NpoiHelper.GetCell(4, 0, false);
            var cellStyle3 = NpoiHelper.GetCellStyle();
            cellStyle3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            cellStyle3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cell3.CellStyle = cellStyle3;
            var cell4 = NpoiHelper.GetCell(8, 0, false);
            var cellStyle4 = NpoiHelper.GetCellStyle();
            cellStyle4.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            cellStyle4.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            cell4.CellStyle = cellStyle4;
            return true;
        }

        /// <summary>
        /// The year filters training programs, and through them the implementations; the other
        /// searches take no year.
        /// </summary>
        public int YearInfo { get; set; } = 2022;

        /// <summary>
        /// Holds one data row's ten values. The defaults are zero so that an empty group writes
        /// zeros, and the two day totals are nullable to take the int? accumulators.
        /// </summary>
        private class StatisticType
        {
            public int TotalNum { get; set; } = 0;
            public int TrainNum { get; set; } = 0;
            public int TrainTimes { get; set; } = 0;
            public int JoinHeadTimes { get; set; } = 0;
            public int JoinEnterpriseTimes { get; set; } = 0;
            public int JoinSystemInnerTimes { get; set; } = 0;
            public int JoinSystemOutTimes { get; set; } = 0;
            public int? TrainDays { get; set; } = 0;
            public int OtherTrainTimes { get; set; } = 0;
            public int? OtherTrainDays { get; set; } = 0;
        }

        /// <summary>
        /// Pairs a row's number, which also selects its switch case, with its row label.
        /// </summary>
        private class CellName
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }
    }
}
