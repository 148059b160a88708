/*
 * Validates an uploaded sheet of employee exam scores and then writes them, with CheckData doing
 * both the checks and the preparation of the records to store. CheckData walks each row, looks up
 * the employee and company, records errors against a row number, and turns each filled score cell
 * into a new or updated EmployeeScore in addScores or updateScores. SavaData writes both lists
 * only when no error was recorded, then marks as examined each user whose added scores cover every
 * configured exam type. CheckData must run before SavaData on the same instance, since it fills
 * the lists and examTypes.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Train;
using TortaVia.Office.Excel;
using TortaVia.Utility.Process;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// 导入人流平台的成绩信息
    /// </summary>
    public class ImportEmployeeScore : Office.Excel.Import
    {
        private string _customerToken;
        private string _managerId;
        private string _managerCompanyId;
        /// <summary>
        /// Filled by CheckData and read again in SavaData to know which exam types a user must
        /// have.
        /// </summary>
        List<CostType> examTypes;
        /// <summary>
        /// Scores with no existing record for that user and exam type, handed to InsertWithTrans in
        /// SavaData.
        /// </summary>
        List<TrainPlan.Model.Apprentice.EmployeeScore> addScores = new List<TrainPlan.Model.Apprentice.EmployeeScore>();
        /// <summary>
        /// Existing score records changed in place during CheckData and saved together with
        /// addScores.
        /// </summary>
        List<TrainPlan.Model.Apprentice.EmployeeScore> updateScores = new List<TrainPlan.Model.Apprentice.EmployeeScore>();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="managerId"></param>
        /// <param name="managerCompanyId"></param>
        public ImportEmployeeScore(string customerToken,string managerId,string managerCompanyId)
        {
            this._customerToken = customerToken;
            this._managerId = managerId;
            this._managerCompanyId = managerCompanyId;

        }

        /// <summary>
        /// 模版约定的列信息
        /// </summary>
        /// <returns></returns>
        protected override string[] GetColomns()
        {
            
            // Same column list ExportScoreTemplete writes, so a sheet made from that template has
            // the expected headers.
            return ExamScoreUtility.GetExamScoreTempleteColumns(_customerToken).ToArray();
        }

        protected override bool CheckData()
        {
            // The base check runs first, and a failure there stops before any row is read.
            if (!base.CheckData())
                return false;
            if (this.DataInExcel == null || this.DataInExcel.Rows.Count == 0)
            {
                this.Errors.Add(new ErrorInfo { IntValue = -1, ShowMessage = "未找到导入数据" });
            }

            // Row number reported in each ErrorInfo; the first data row is 2, and each row that
            // reaches the end of the loop body advances it by one.
            var Number = 2;//每一行的项次
            // Only exam types of the apprentice module with del_sign 0 are used, ordered by
            // OrderNum; each one maps to a score column in the sheet.
            examTypes = BLL.Common.CostType.Search<CostType>(_customerToken, ProjType: (int)Model.Enums.MoudleId.TrainApperntice, del_sign: 0).OrderBy(p => p.OrderNum).ToList();
            foreach (DataRow dr in this.DataInExcel.Rows)
            {
                var username = dr.Field<string>("用户名")?.Trim();
                // Rows with a blank username are skipped entirely.
                if (string.IsNullOrWhiteSpace(username))
                    continue;
                var realName = dr.Field<string>("姓名")?.Trim();
                var companyId = dr.Field<string>("机构编码").Trim();
                var companyName = dr.Field<string>("所属机构").Trim();
                
                var employeeModel = EmployeeInfo.GetModel(_customerToken, username);
                
                // A deleted employee (DelSign 1) is reported the same way as a missing one.
                if(employeeModel==null || employeeModel.DelSign == 1)
                {
                    this.Errors.Add(new ErrorInfo { IntValue = Number, ShowMessage = $"未找到{username}的新员工数据" });
                }
                // The name is compared only when the sheet gives one; a blank name cell is
                // accepted.
                if (employeeModel != null && !string.IsNullOrWhiteSpace(realName) && employeeModel.RealName != realName)
                {
                    this.Errors.Add(new ErrorInfo { IntValue = Number, ShowMessage = $"{username}的人员用户名与姓名不对应" });
                }
                // The sheet's company name, after trimming, must equal the name looked up for its
                // company code exactly.
                var realCompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(companyId);
                //机构编码与机构名称要对应
                if (!companyName.Equals(realCompanyName))
                {
                    this.Errors.Add(new ErrorInfo { IntValue = Number, ShowMessage = $"{companyId}的机构编码与机构名称不对应" });
                }
                
                // Checked apart from the code and name pair, so one row can report both kinds of
                // company error.
                if (employeeModel != null && employeeModel.CompanyId !=companyId)
                {
                    this.Errors.Add(new ErrorInfo { IntValue = Number, ShowMessage = $"{username}的所属机构编码与库中数据不对应" });
                }

                // Loaded once per row so that each exam type below can find the user's existing
                // record without another query.
                var userScores = EmployeeScore.Search<TrainPlan.Model.Apprentice.EmployeeScore>(_customerToken, Username: username);
                foreach (var examType in examTypes)
                {
                    
                    // The column name is the exam type name plus a fixed suffix, matching the
                    // template headers; a blank cell leaves that exam type untouched.
                    var scoreValue = dr.Field<string>($"{examType.Name}教育成绩(分)");
                    if(string.IsNullOrWhiteSpace(scoreValue))
                        continue;
                    double score;
                    if(!double.TryParse(scoreValue,out score))
                    {
                        // Any error here or above keeps SavaData from writing, so records built
                        // from a bad row are never saved.
                        this.Errors.Add(new ErrorInfo { IntValue = Number, ShowMessage = $"{username}的{examType.Name}数据错误"});
                    }
                    // Find returns the first record with this exam type, so one record per user
                    // and exam type is what gets updated.
                    var userScore = userScores.Find(m => m.ExamTypeId == examType.Id);
                    if(userScore == null)
                    {
                        // A new record gets a fresh ScoreId and is marked as coming from the 作业平台
                        // source.
                        userScore = new TrainPlan.Model.Apprentice.EmployeeScore { 
                            ScoreId = Guid.NewGuid(),
                            Score = score,
                            ScoreSource = (int)ScoreSourceType.作业平台,
                            ExamTypeId = examType.Id,
                            Username = username,
                            Creator = _managerId,
                            AddTime = DateTime.Now
                        };
                        addScores.Add(userScore);
                    }
                    else
                    {
                        userScore.Score = score;
                        userScore.UpdatePerson = _managerId;
                        userScore.ScoreSource = (int)ScoreSourceType.作业平台;
                        userScore.UpdateTime = DateTime.Now;
                        // DelSign is reset to 0, so a previously deleted score becomes active
                        // again with the new value.
                        userScore.DelSign = 0;
                        updateScores.Add(userScore);
                    }

                }
                Number++;
            }
            // Returning false reports validation failure; each error carries the row Number for
            // display.
            return this.Errors.Count == 0;
        }

        protected override bool SavaData()
        {
            if(this.Errors.Count == 0)
            {
                // Both lists go in one call; if it returns false, no IsExam update is attempted
                // and false is returned.
                if(EmployeeScore.InsertWithTrans(_customerToken,addScores, updateScores))
                {
                    var types= examTypes.Select(m => m.Id).ToList();
                    // Groups only the newly added scores by user, so scores updated in place are
                    // not counted. Example: with exam types A and B, a user whose A score was
                    // added and whose B score was updated is not marked, while a user with both A
                    // and B added is.
                    var userTypes = addScores.ToLookup(m => m.Username, m => m.ExamTypeId);
                    // Runs once per added score, so a user with several added scores is looked up
                    // and updated that many times.
                    foreach(var score in addScores)
                    {
                        var user = EmployeeInfo.GetModel(_customerToken,score.Username);
                        var flag = true;
                        // With no configured exam types the flag stays true, and every user with
                        // an added score is marked.
                        foreach (var type in types)
                        {
                            if (!userTypes[score.Username].Contains(type))
                            {
                                flag=false;
                                break;
                            }
                        }
                        // IsExam is set once every configured exam type appears among the user's
                        // added scores.
                        if (flag)
                        {
                            user.IsExam = 1;
                            EmployeeInfo.Update(_customerToken, user);
                        }
                    }
                }
                else
                    return false;
            }
            return true;
        }
    }
}
