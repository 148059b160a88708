/*
 * Checks an uploaded sheet of usernames and names and keeps each accepted row as an ApplyModel in
 * addStudentList. GetColomns, CheckData and SavaData override the base Import class, and CheckData
 * adds an ErrorInfo to Errors for each rejected row. A row is kept only when both cells are
 * filled, the username resolves through People.GetModelByCache, the name matches that person, and
 * the person's company is PeopleRange or one Company.ManagementAuthority allows.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.Utility.Process;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import
{
    /// <summary>
    /// 教育培训 - 导入 - 报名信息
    /// </summary>
    public class ApplyImport : TortaVia.Office.Excel.Import
    {
        #region 属性

        public Guid FormId { get; set; }

        public string CustomerToken { get; set; }

        public string CurUsername { get; set; }

        /// <summary>
        /// 用户当前单位范围
        /// </summary>
        public string PeopleRange { get; set; } 
        #endregion

        #region Import虚方法重写

        /// <summary>
        /// 填写具体列名
        /// 若想保证Check时Excel内容正确，列名必须也正确
        /// </summary>
        protected override string[] GetColomns()
        {
            // CheckData reads cells by exactly these header texts, so a header changed here must
            // change in the row reads too.
            return new string[] { "用户名", "姓名" };
        }

        /// <summary>
        /// 进行数据合法性检查
        /// </summary>
        protected override bool CheckData()
        {
            bool result = base.CheckData();
            if (!result)
            {
                return false;
            }
            // A sheet with no data rows fails at once, so this method never returns true for an
            // empty sheet.
            if (DataInExcel.Rows.Count <= 0)
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "未找到要导入的数据" });
                return false;
            }
            // Starts at the header row so the increment at the top of each pass gives sheet
            // numbering: the first data row reports as row 2, the third as row 4.
            int currentLine = 1;//默认抬头1行
            foreach (DataRow row in DataInExcel.Rows)
            {
                currentLine++;
                var username = row["用户名"].ToString().Trim();
                var realName = row["姓名"].ToString().Trim();


                if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(realName))
                {
                     Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "【用户名】列和【姓名】列不能为空！"});
                    continue;
                }

                var user = People.GetModelByCache(username);
                if (user == null)
                {
                    Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{currentLine}行【{username}】的人员信息不存在！" });
                    continue;
                }
                // Names compare ordinally ignoring case, so "li" matches "LI" on record, and the
                // sheet's spelling is what goes into the ApplyModel.
                if (! string.Equals(realName , user.Name, StringComparison.OrdinalIgnoreCase))
                {
                    Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2,ShowMessage = $"第{currentLine}行【用户名】和【姓名】不对应，"
                        + $"系统中为{username}的编码号对应的姓名为{user.Name}！" });
                    continue;

                }
                // A person in the importer's own company is accepted without a lookup; any other
                // company needs Company.ManagementAuthority to return true for PeopleRange over
                // it.
                if (PeopleRange != user.Company)
                {
                    var auth = Company.ManagementAuthority(PeopleRange, user.Company);
                    if (!auth)
                    {
                        Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{currentLine}行【{user.Name}】未在当前人员的管辖范围，不可导入！" });
                        continue;
                    }
                    ApplyModel student = new ApplyModel()
                    {
                        Username = username,
                        Realname = realName
                    };
                    addStudentList.Add(student);
                }
                else
                {
                    ApplyModel student = new ApplyModel()
                    {
                        Username = username,
                        Realname = realName
                    };
                    addStudentList.Add(student);
                }
            }
            // Every row is examined even after failures, so all messages come back together; true
            // only when nothing was collected.
            return Errors.Count == 0;
        }

  

        /// <summary>
        /// 进行数据提交
        /// 数据库操作必须加事物
        /// </summary>
        protected override bool SavaData()
        {
            // Persists nothing; accepted rows remain only in addStudentList.
            return true;
        }

        /// <summary>
        /// Holds only rows that passed every check, in sheet order.
        /// </summary>
        public List<ApplyModel> addStudentList = new List<ApplyModel>();
        #endregion
    }
}
