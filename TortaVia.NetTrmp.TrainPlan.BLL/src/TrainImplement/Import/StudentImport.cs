/*
 * Imports students and an exam result for one training implement from a spreadsheet. CheckData
 * reads each row by column header and reports every problem through ShowError: a missing or
 * unknown employee, a name mismatch, a duplicate employee, class hours above the plan's total, an
 * exam name that cannot be resolved, and an inconsistent score or result. For every row it builds
 * one student record and one exam-score record, linked by a freshly generated TrainStudentId.
 * SavaData relies on those two lists: it matches each student against the implement's existing
 * students, then updates or adds the student and the score. The value -1 marks blank hours or a
 * blank score throughout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.Message;
using TortaVia.NetTrmp.CustomerForm.Model;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Import
{
    /// <summary>
    /// 教室学员导入
    /// </summary>
    public class StudentImport : TraMSImportBase
    {
        #region 属性

        /// <summary>
        /// 教室ID
        /// </summary>
        public Guid ImpId { get; set; }
        /// <summary>
        /// 当前tokenID
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 当前登陆人工号
        /// </summary>
        public string CurUsername { get; set; }

        /// <summary>
        /// 当前培训范围
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// Holds one entry per spreadsheet row, including rows that raised errors. CheckData also
        /// searches it to spot employees repeated earlier in the sheet.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent> addStudentList = new List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent>();
        /// <summary>
        /// Runs parallel to addStudentList with one score per row. Each score is tied to its
        /// student only by a shared TrainStudentId.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore> addImpExamScore = new List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore>();
        #endregion 属性

        #region 实现父类接口
        /// <summary>
        /// 获取导入数据的列名
        /// </summary>
        /// <returns></returns>
        protected override string[] GetColomns()
        {
            // Rows are read by these exact header texts, so the sheet's column headers must match
            // them.
            return ("员工号/姓名/学时/考试编码/考试名称/考试结果/考试成绩").Split('/');
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        protected override bool CheckData()
        {
            if (!base.CheckData())
                return false;

            // An empty sheet stops the check before any lookups are done.
            if (this.DataInExcel.Rows.Count <= 0)
            {
                this.ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            //当前考试信息
            List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam> impExamAll = TrainImpExam.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam>(CustomerToken, null, ImpId, null, null, null, null, null, null, null, null, null, null, 0);

            // The counter is incremented before use, so the first data row is reported as row 2.
            // ShowError receives row - 2, which is the zero-based data index (0 for the first
            // row).
            int row = 1;

            //当前计划信息
            TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement trainImplementModel = TrainImplement.GetModel(CustomerToken, ImpId, null);//培训计划对象

            // 学员导入考试成绩
            var testScoreType = "免考/合格/不合格/缺考".Split('/');
            foreach (DataRow dr in this.DataInExcel.Rows)
            {
                row++;
                string empUserName = dr["员工号"].ToString().Trim();//员工号
                string empName = dr["姓名"].ToString().Trim();//姓名
                string classHourStr = dr["学时"].ToString().Trim();//学时
                string examUniqKey = dr["考试编码"].ToString().Trim();//考试编码
                string examName = dr["考试名称"].ToString().Trim();//考试名称
                string examScoreType = dr["考试结果"].ToString().Trim();//考试结果
                string examScore = dr["考试成绩"].ToString().Trim();//考试成绩

                if (string.IsNullOrWhiteSpace(empUserName) || string.IsNullOrWhiteSpace(empName))
                {
                    this.ShowError(row - 2, "【员工号】列和【姓名】列不能为空！");
                }
                else
                {
                    var employee = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(empUserName);
                    if (employee == null)
                    {
                        this.ShowError(row - 2, "第" + row + "行【" + empUserName + "】的人员信息不存在！");
                    }
                    else if (!string.Equals(empName, employee.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        this.ShowError(row - 2, string.Format("第" + row + "行【员工号】和【姓名】不对应，系统中为{0}的编码号对应的姓名为{1}！", empUserName, employee.Name));
                    }
                    else
                    {
                        // Only earlier rows are in the list, because the current row is added at
                        // the end of the loop. Rows with errors are still added, so a third
                        // occurrence of an employee is also reported.
                        List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent> listTrainImpStudents = this.addStudentList.Where(p => p.StudentId == empUserName).ToList();
                        if (listTrainImpStudents.Count > 0)
                        {
                            this.ShowError(row - 2, "第" + row + "行【" + empUserName + "】的人员信息在模板中存在了两次或两次以上，请保证模板中人员唯一！");
                        }
                    }
                }

                // -1 stands for blank hours. SavaData skips updates for it and stores 0 for new
                // students.
                decimal classHour = -1;
                if (!string.IsNullOrWhiteSpace(classHourStr))
                {
                    decimal parsedClassHour;
                    if (decimal.TryParse(classHourStr, out parsedClassHour))
                    {
                        // Decimal.Round rounds half to even, so 3.45 becomes 3.4 and 3.55 becomes
                        // 3.6. The limit check uses the rounded value.
                        classHour = Decimal.Round(parsedClassHour, 1);

                        if (classHour > trainImplementModel.CountClassHour)
                        {
                            this.ShowError(row - 2, "第" + row + "行【学时】不能超过最大学时，当前计划最大学时：" + trainImplementModel.CountClassHour + "，请知悉！");
                        }

                    }
                    else
                    {
                        this.ShowError(row - 2, "第" + row + "行【学时】输入信息有误，请输入数字，例如：3.5！");
                    }
                }

                //区分当前考试名称是否有重复的
                Guid examIdIng = Guid.Empty;
                if (!string.IsNullOrWhiteSpace(examName))
                {
                    // Uses an ordinal, case-sensitive substring match. A short name can therefore
                    // match several exams whose names contain it, and that forces an exam code.
                    List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam> nameMatches = impExamAll.Where(p => p.ExamName.Contains(examName)).ToList();//找到所有考试名称包含该名称的对象
                    if (nameMatches.Count > 0)
                    {
                        if (nameMatches.Count > 1)
                        {
                            // When several exams match, the exam code must parse as a Guid and be
                            // one of the matched exams. The parsed id is kept even when no exam
                            // has it, but an error is raised in that case.
                            if (!string.IsNullOrWhiteSpace(examUniqKey))
                            {
                                if (Guid.TryParse(examUniqKey, out var guidResult))
                                {
                                    examIdIng = guidResult;

                                    var codeMatches = nameMatches.Where(p => p.TrainExamId == examIdIng).ToList();//找到考试编码相等的对象
                                    if (codeMatches.Count == 0)
                                    {
                                        this.ShowError(row - 2, "第" + row + "行【考试编码】未找到，请确认编码是否正确！");
                                    }
                                }
                                else
                                {
                                    this.ShowError(row - 2, "第" + row + "行【考试编码】输入有误，请确认编码是否正确！");
                                }
                            }
                            else
                            {
                                this.ShowError(row - 2, "第" + row + "行检测到当前计划，此考试名称存在两个或两个以上，需要添加【考试编码】进行区分，重复考试名称[" + examName + "]请知悉！");
                            }
                        }
                        else
                        {
                            // With exactly one match, any exam code in the row is ignored.
                            examIdIng = nameMatches[0].TrainExamId;
                        }
                    }
                    else
                    {
                        this.ShowError(row - 2, "第" + row + "行【考试名称】未找到，请确认名称是否正确！");
                    }
                }

                //检查考试成绩是否输入正确
                if (!string.IsNullOrWhiteSpace(examScore) && string.IsNullOrWhiteSpace(examScoreType))
                {
                    this.ShowError(row - 2, "第" + row + "行【考试成绩】存在分数后，必须输入对应考试结果，可填写内容包括(合格/不合格)，请知悉！");
                }
                else if (!string.IsNullOrWhiteSpace(examScore) && !string.IsNullOrWhiteSpace(examScoreType))
                {
                    var testScoreTypeList = testScoreType.Where(p => p == examScoreType).ToList();//找到所有考试结果相等的对象
                    if (testScoreTypeList.Count == 0)
                    {
                        this.ShowError(row - 2, "第" + row + "行【考试结果】填写内容错误，可填写内容包括(免考/合格/不合格/缺考)，请知悉！");
                    }
                }

                if(!string.IsNullOrWhiteSpace(examScore) && string.IsNullOrWhiteSpace(examName))
                {
                    this.ShowError(row - 2, "第" + row + "行【考试成绩】存在分数后，必须输入对应考试名称，请知悉！");
                }

                // -1 stands for a blank score. A parsed score is rounded to one decimal and
                // checked only against the upper limit of 100.
                decimal examScoreValue = -1;
                if (!string.IsNullOrWhiteSpace(examScore))
                {
                    if (decimal.TryParse(examScore, out var decResult))
                    {
                        examScoreValue = Decimal.Round(decResult, 1);

                        if (examScoreValue > 100)
                        {
                            this.ShowError(row - 2, "第" + row + "行【考试成绩】最大分数为100，请您修改考试成绩！");
                        }

                    }
                    else
                    {
                        this.ShowError(row - 2, "第" + row + "行【考试成绩】输入信息有误，请输入数字，例如：100！");
                    }
                }

                // A score record is built even for rows with no exam. Its TrainExamId stays
                // Guid.Empty, and SavaData uses that to skip saving it.
                TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore trainImportExamScore = new TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore();
                trainImportExamScore.TrainExamScoreId = Guid.NewGuid();
                trainImportExamScore.TrainExamId = examIdIng;
                trainImportExamScore.TrainStudentId = Guid.NewGuid();
                trainImportExamScore.TrainImpId = ImpId;
                trainImportExamScore.ExamScore = examScoreValue;
                trainImportExamScore.ExamScoreType = examScoreType;
                trainImportExamScore.Creator = CurUsername;
                trainImportExamScore.AddTime = DateTime.Now;
                trainImportExamScore.DelSign = 0;

                this.addImpExamScore.Add(trainImportExamScore);

                // If no employee is found, the null-conditional reads leave the company id null
                // and pass a null username to the company-name lookup.
                TortaVia.NetTrmp.Common.Model.People people = TortaVia.NetTrmp.Common.BLL.People.GetModel(empUserName);

                TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent trainImportStudent = new TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent();
                var peopleObject = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(empUserName);
                trainImportStudent.TrainStudentId = trainImportExamScore.TrainStudentId;
                trainImportStudent.TrainImpId = ImpId;//培训教室ID
                trainImportStudent.StudentId = empUserName;//员工ID
                trainImportStudent.StudentName = empName;//员工姓名
                trainImportStudent.CompanyId = people?.Company; //导入人单位Id
                trainImportStudent.CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(people?.Username, false);//导入人单位名称
                trainImportStudent.CountClassHour = classHour; //导入学时                
                trainImportStudent.Source = 0;//导入人数的时候手动flag为0
                if (peopleObject != null)
                {
                    trainImportStudent.RealIDCard = peopleObject.RealIDCard;
                    trainImportStudent.Sex = peopleObject.sex;
                    trainImportStudent.Job = peopleObject.Job;
                    trainImportStudent.WorkType = peopleObject.WorkType;
                }
                trainImportStudent.Creator = CurUsername;
                trainImportStudent.AddTime = DateTime.Now;
                trainImportStudent.DelSign = 0;

                this.addStudentList.Add(trainImportStudent);
            }

            //这种情况2种：
            //1.考试名称输入错误
            //2.考试名称有重复的
            var newOne = this.addImpExamScore.Where((x, i) => this.addImpExamScore.FindIndex(n => n.TrainExamId == x.TrainExamId) == i).ToList();
            if (newOne.Count > 1)
            {
                this.ShowError(-2, "每次导入考试成绩只能导入一种类型，不可一次导入多个考试！");
            }

            #region 核对
            if (this.addStudentList.Count == 0)
            {
                this.ShowError(-2, "Excel文件中的员工都已经添加过了，所以不用导入！");
            }

            #endregion 核对

            // Succeeds only when no errors were collected, including any from base.CheckData.
            return base.Errors.Count == 0;
        }

        /// <summary>
        /// 保存所有填充的员工模型
        /// </summary>
        /// <returns></returns>
        protected override bool SavaData()
        {
            // Sentinel shared by the hour and score comparisons below. Values above -1, including
            // 0, count as filled in.
            decimal classHourMax = -1;
            bool result = true;

            //当前计划全部学员信息
            List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent> impStudentAll = TrainImpStudent.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent>(CustomerToken, null, ImpId, null, null, null, null, null, null, null, null, null, 0, null);

            // 当前计划全部学员导入的考试信息
            List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore> addExamAll = TrainImpExamScore.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore>(CustomerToken, null, null, null, ImpId, null, null, null, null, null, 0);

            foreach (TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent item in this.addStudentList)
            {
                List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent> impStudent = impStudentAll.Where(p => p.StudentId == item.StudentId).ToList();

                if (impStudent.Count > 0)
                {
                    TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent impStudentModel = impStudent[0];
                    // The id generated in CheckData is saved first, because the row's score record
                    // still carries that id.
                    Guid trainStudentIdOld = item.TrainStudentId;
                    //继承导入前学员的学员标识
                    item.TrainStudentId = impStudentModel.TrainStudentId;
                    item.UpdatePerson = CurUsername;
                    item.UpdateTime = DateTime.Now;
                    // Blank hours (-1) leave the existing student unchanged, while 0 or more
                    // triggers an update.
                    if (item.CountClassHour > classHourMax)//未填写学时则不用进行更新
                    {
                        result = TrainImpStudent.Update(this.CustomerToken, item);//更新现有的学员信息和添加到本计划中，工作量不小于0才有更新操作
                        if (!result)
                        {
                            break;
                        }
                    }

                    //获取单个学员的考试成绩
                    List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore> addExamOne = this.addImpExamScore.Where(p => p.TrainStudentId == trainStudentIdOld).ToList();
                    // There is exactly one score per generated student id, because CheckData
                    // created them in pairs.
                    TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore impExamScoreModel = addExamOne[0];
                    if (impExamScoreModel.TrainExamId == Guid.Empty)
                    {
                        continue;
                    }
                    // The score is re-pointed at the stored student's id before it is compared
                    // with existing scores.
                    impExamScoreModel.TrainStudentId = impStudentModel.TrainStudentId;//最终保存的学员标识，为当前检索学员的标识

                    //查找当前学员是否已经存在当前考试的考试成绩，如果已经存在则为更新操作，不存在则为新增操作
                    List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore> examScoreAllOne = addExamAll.Where(p => p.TrainStudentId == impExamScoreModel.TrainStudentId && p.TrainExamId == impExamScoreModel.TrainExamId).ToList();
                    if (examScoreAllOne.Count > 0)
                    {
                        TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore examScoreOne = examScoreAllOne[0];
                        impExamScoreModel.TrainExamScoreId = examScoreOne.TrainExamScoreId;
                        impExamScoreModel.UpdatePerson = CurUsername;
                        impExamScoreModel.UpdateTime = DateTime.Now;
                        // With a blank score (-1), an existing score is left as it is.
                        if (impExamScoreModel.ExamScore > classHourMax)//填写了考试成绩才进行修改
                        {
                            result = TrainImpExamScore.Update(this.CustomerToken, impExamScoreModel);
                            if (!result)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A new score from a blank cell is stored as 0.
                        if (impExamScoreModel.ExamScore < 0)
                        {
                            impExamScoreModel.ExamScore = 0;
                        }

                        result = TrainImpExamScore.Add(this.CustomerToken, impExamScoreModel);
                        if (!result)
                        {
                            break;
                        }
                    }

                }
                else
                {
                    // A new student with blank hours is stored with 0 hours.
                    if (item.CountClassHour < 0)
                    {
                        item.CountClassHour = 0;
                    }

                    // A new student keeps the id generated in CheckData, so its score is found
                    // directly by item.TrainStudentId.
                    result = TrainImpStudent.Add(this.CustomerToken, item);
                    if (!result)
                    {
                        break;
                    }

                    //只保存一个人的第一次考试情况
                    List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore> addExamOne = this.addImpExamScore.Where(p => p.TrainStudentId == item.TrainStudentId).ToList();
                    TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExamScore impExamScoreModel = addExamOne[0];
                    if (impExamScoreModel.TrainExamId == Guid.Empty)
                    {
                        continue;
                    }
                    if (impExamScoreModel.ExamScore < 0)
                    {
                        impExamScoreModel.ExamScore = 0;
                    }

                    result = TrainImpExamScore.Add(this.CustomerToken, impExamScoreModel);
                    if (!result)
                    {
                        break;
                    }
                }
            }

            // The loop stops at the first failed write, and writes that succeeded before it are
            // not undone here.
            if (!result)
            {
                this.ShowError(-2, "数据保存失败！");
                return false;
            }
            return true;
        }
        #endregion 实现父类接口
    }
}
