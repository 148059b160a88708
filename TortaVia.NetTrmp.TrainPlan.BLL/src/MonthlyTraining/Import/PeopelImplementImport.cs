/*
 * Validates an uploaded sheet of participants who took part in one month's training and turns each
 * row into a TrainingParticipants record. It follows the planned-participant import step for step,
 * adds a required score from 0 to 100, and stores Source 1. CheckData checks every row, reports
 * each problem through ShowError with the sheet row number, and adds a record for every row to
 * addPeopleList. The check passes only when no error was recorded, and SavaData only returns true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.Utility;
using TortaVia.Utility;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;

namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Import
{
    /// <summary>
    /// 导入月月练兵 - 练兵实施人员数据
    /// </summary>
    public class PeopelImplementImport : TraMSImportBase
    {
        /// <summary>
        /// 客户Id
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 操作人员
        /// </summary>
        public string CurUsername { get; set; }
        /// <summary>
        /// 操作人员管辖单位
        /// </summary>
        public string PeopleRange { get; set; }
        /// <summary>
        /// 年
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 月
        /// </summary>
        public int MonthInfo { get; set; }
        /// <summary>
        /// 获取待导入的列名
        /// </summary>
        /// <returns></returns>
        protected override string[] GetColomns()
        {
            // These headers must match the names read in CheckData and the columns of
            // PeopelImplementImportTemplate.
            string[] columns = new string[]
            {
                "人员工号", "姓名", "培训日期", "成绩"
            };
            return columns;
        }

        /// <summary>
        /// 数据是否正常（如果导入数据检查不正常则返回false）
        /// </summary>
        /// <returns></returns>
        protected override bool CheckData()
        {
            //先检查基本数据是否正常
            if (!base.CheckData()) return false;

            //有效性检查
            bool result = true;
            // An empty sheet is reported with row index -2 and ends the check at once, while row
            // errors are collected.
            if (this.DataInExcel.Rows.Count <= 0)
            {
                this.ShowError(-2, "未找到要导入的数据！");
                result = false;
                return result;
            }
            // The header is row 1 and the count is raised before each data row, so the first data
            // row reports as row 2 and ShowError gets index rowNumber - 2, which is 0 for it.
            int rowNumber = 1;
            List<TortaVia.NetTrmp.Common.Model.Company> Company = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, null, null, null, null, null);
            foreach (System.Data.DataRow dbRow in this.DataInExcel.Rows)
            {
                rowNumber++;
                TrainOutEmpInfo item = new TrainOutEmpInfo();

                string studentId = dbRow["人员工号"].ToString().Trim();
                string studentName = dbRow["姓名"].ToString().Trim();
                string trainingDate = dbRow["培训日期"].ToString().Trim();
                string score = dbRow["成绩"].ToString().Trim();

                DateTime? dtTime = null;
                decimal? dScore = null;
                string companyId = "";
                string companyName = "";

                //检查学员工号和姓名
                if (string.IsNullOrWhiteSpace(studentId) || string.IsNullOrWhiteSpace(studentName))
                {
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【人员工号】或【姓名】列不能为空！");
                }
                else
                {
                    // Company id and name come from the account found for this staff number, so
                    // they stay empty when the number is blank or the lookup fails.
                    var peopelModel = NetTrmp.Common.BLL.People.GetModelByCache(studentId);
                    if (peopelModel == null)
                    {
                        this.ShowError(rowNumber - 2, "第" + rowNumber + "行【" + studentId + "】的人员信息不存在！");
                    }
                    else
                    {
                        companyId = NetTrmp.Common.BLL.People.GetCompanyIDByUsername(peopelModel.Username);
                        companyName = NetTrmp.Common.BLL.People.GetCompanyNameByUsername(peopelModel.Username, false);
                        // Names are compared after trimming and ignoring case.
                        if (!string.Equals(studentName, peopelModel.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            this.ShowError(rowNumber - 2, string.Format("第" + rowNumber + "行【人员工号】和【姓名】不对应，系统中为{0}的工号对应的姓名为{1}！", studentId, peopelModel.Name));
                        }
                        else
                        {
                            //判断是否在部门管辖范围
                            if (PeopleRange != peopelModel.Company)
                            {
                                // The authority check runs only when the person belongs to a unit
                                // other than the operator's own.
                                var manageResult = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, peopelModel.Company);
                                if (!manageResult)
                                {
                                    this.ShowError(rowNumber - 2, string.Format("第" + rowNumber + "行【{0}】未在当前人员的管辖范围，不可导入！", peopelModel.Name));
                                }
                            }
                        }
                    }
                }

                //检查实际、月月练兵日期
                if (string.IsNullOrWhiteSpace(trainingDate))
                {
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【培训日期】列不能为空！");
                }
                else if (DateTime.TryParse(trainingDate, out DateTime dateTrainDate))
                {
                    //限制只能导入本次月份的数据
                    if (dateTrainDate.Year == YearInfo && dateTrainDate.Month == MonthInfo)
                    {
                        // The date must parse under the current culture and lie in YearInfo and
                        // MonthInfo; a date in any other month is an error and leaves it null.
                        dtTime = dateTrainDate;
                    }
                    else
                    {
                        this.ShowError(rowNumber - 2, "第" + rowNumber + "行【培训日期】只能导入" + YearInfo + "年" + MonthInfo + "月的时间！");
                    }
                }
                else
                {
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【培训日期】时间格式错误！");
                }

                if (string.IsNullOrWhiteSpace(score))
                {
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【成绩】列不能为空！");
                }
                else if (decimal.TryParse(score, out decimal douScore))
                {
                    // The score is kept before the range test, so an out-of-range value still
                    // reaches the record although the row fails. Both bounds are inclusive: 0 and
                    // 100 pass, while 100.5 and -1 are errors.
                    dScore = douScore;
                    //成绩限制
                    if (douScore > 100 || douScore < 0)
                    {
                        this.ShowError(rowNumber - 2, "第" + rowNumber + "行【成绩】列成绩不能小于0，大于100！");
                    }
                }
                else
                {
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【成绩】格式错误！");
                }

                //组装人员数据
                TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants peopel = new TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants();
                // Every row gets a record with Source 1, even a row with errors, which then
                // carries empty or null fields.
                peopel.ParticipantsId = Guid.NewGuid();
                peopel.StudentId = studentId;
                peopel.StudentName = studentName;
                peopel.Company = companyId;
                peopel.CompanyName = companyName;
                peopel.TrainingTime = dtTime;
                peopel.Score = dScore;
                peopel.Source = 1;
                peopel.Creator = CurUsername;
                peopel.AddTime = DateTime.Now;
                peopel.DelSign = 0;
                this.addPeopleList.Add(peopel);
            }

            // True only when Errors is empty after all rows.
            return (this.Errors.Count == 0);
        }

        /// <summary>
        /// 数据保存（这一步可以单事务写入数据库）
        /// </summary>
        /// <returns></returns>
        protected override bool SavaData()
        {

            return true;
        }

        /// <summary>
        /// CheckData appends to this list without clearing it.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants> addPeopleList = new List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants>();
    }
}
