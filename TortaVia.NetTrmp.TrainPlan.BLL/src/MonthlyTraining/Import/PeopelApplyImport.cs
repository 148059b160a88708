/*
 * Validates an uploaded sheet of planned participants for one training month and turns each row
 * into a TrainingParticipants record. After the base checks pass, CheckData walks every row and
 * reports each problem through ShowError with the sheet row number. It still builds a record with
 * Source 0 for every row and adds it to addPeopleList. The check succeeds only when no error was
 * recorded, and SavaData only returns true.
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
    /// 导入月月练兵 - 练兵申请人员数据
    /// </summary>
    public class PeopelApplyImport : TraMSImportBase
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
            // These headers must match the names read from each row in CheckData and the columns
            // built by PeopelApplyImportTemplate.
            string[] columns = new string[]
            {
                "人员工号", "姓名", "计划培训日期"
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
            // An empty sheet is reported with row index -2 and ends the check at once, unlike row
            // errors, which are collected.
            if (this.DataInExcel.Rows.Count <= 0)
            {
                this.ShowError(-2, "未找到要导入的数据！");
                result = false;
                return result;
            }
            // rowNumber starts at 1 for the header row and is raised before each data row, so the
            // first data row is reported as row 2. ShowError gets rowNumber - 2, the zero-based
            // data index: the third data row is row 4 and index 2.
            int rowNumber = 1;

            List<NetTrmp.Common.Model.Company> withOutApplications = TortaVia.NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>(null, null, null, null, null, null, null, null, null);
            foreach (System.Data.DataRow dbRow in this.DataInExcel.Rows)
            {
                rowNumber++;

                List<TortaVia.NetTrmp.Common.Model.Company> Company = withOutApplications;


                TrainOutEmpInfo item = new TrainOutEmpInfo();

                string studentId = dbRow["人员工号"].ToString().Trim();
                string studentName = dbRow["姓名"].ToString().Trim();
                string trainingDate = dbRow["计划培训日期"].ToString().Trim();

                DateTime? dtTime = null;
                string companyId = "";
                string companyName = "";

                //检查学员工号和姓名
                if (string.IsNullOrWhiteSpace(studentId) || string.IsNullOrWhiteSpace(studentName))
                {
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【人员工号】或【姓名】列不能为空！");
                }
                else
                {
                    // The person is looked up by the staff number from the sheet. Company id and
                    // name come from that person's account, so they stay empty when the number is
                    // blank or the lookup fails.
                    var peopelModel = NetTrmp.Common.BLL.People.GetModelByCache(studentId);
                    if (peopelModel == null)
                    {
                        this.ShowError(rowNumber - 2, "第" + rowNumber + "行【" + studentId + "】的人员信息不存在！");
                    }
                    else
                    {
                        companyId = NetTrmp.Common.BLL.People.GetCompanyIDByUsername(peopelModel.Username);
                        companyName = NetTrmp.Common.BLL.People.GetCompanyNameByUsername(peopelModel.Username, false);
                        // Names are compared after trimming and ignoring case; on a mismatch, the
                        // message shows the name the system holds for that number.
                        if (!string.Equals(studentName, peopelModel.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            this.ShowError(rowNumber - 2, string.Format("第" + rowNumber + "行【人员工号】和【姓名】不对应，系统中为{0}的工号对应的姓名为{1}！", studentId, peopelModel.Name));
                        }
                        else
                        {
                            //判断是否在部门管辖范围
                            if (PeopleRange != peopelModel.Company)
                            {
                                // The authority check runs only when the person's company differs
                                // from the operator's own unit, so people in that unit pass
                                // without it.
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
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【计划培训日期】列不能为空！");
                }
                else if (DateTime.TryParse(trainingDate, out DateTime dateTrainDate))
                {
                    //限制只能导入本次月份的数据
                    if (dateTrainDate.Year == YearInfo && dateTrainDate.Month == MonthInfo)
                    {
                        // A date is kept only when DateTime.TryParse accepts it under the current
                        // culture and it falls in YearInfo and MonthInfo. With MonthInfo 3, any
                        // day in month 3 of YearInfo passes, while month 4 or another year is an
                        // error and leaves the date null.
                        dtTime = dateTrainDate;
                    }
                    else
                    {
                        this.ShowError(rowNumber - 2, "第" + rowNumber + "行【计划培训日期】只能导入" + YearInfo + "年" + MonthInfo + "月的时间！");
                    }
                }
                else
                {
                    this.ShowError(rowNumber - 2, "第" + rowNumber + "行【计划培训日期】时间格式错误！");
                }

                //组装人员数据
                TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants peopel = new TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants();
                // Every row gets a record, even one with errors, which then carries empty company
                // fields or a null date. Each record gets a new id, Source 0, the operator as
                // creator and the current time.
                peopel.ParticipantsId = Guid.NewGuid();
                peopel.StudentId = studentId;
                peopel.StudentName = studentName;
                peopel.Company = companyId;
                peopel.CompanyName = companyName;
                peopel.TrainingTime = dtTime;
                peopel.Source = 0;
                peopel.Creator = CurUsername;
                peopel.AddTime = DateTime.Now;
                peopel.DelSign = 0;
                this.addPeopleList.Add(peopel);
            }

            // True only when Errors is empty after all rows, so a single bad row fails the whole
            // import.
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
        /// CheckData appends to this list and never clears it, so a second check on the same
        /// instance adds every row again.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants> addPeopleList = new List<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants>();
    }
}
