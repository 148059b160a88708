/*
 * Validates a batch sheet of people applying for a first-issue (取证) or renewal (复证) certificate
 * and turns each row into a GQCertificateTakeReUser in StuList. CheckData, an override of the base
 * Import class, loads the device and position list once, then for each row resolves the person by
 * work number, checks the person is within PeopleRange, and validates the columns that the row's
 * take type needs. Messages go into the inherited Errors collection, mostly through IsNullResult
 * and IsDateResult, each naming the sheet row and column. SavaData stores nothing, so StuList is
 * the output.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.Utility.Process;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import
{
    /// <summary>
    /// 特种作业操作资格证取证申报批量导入
    /// </summary>
    public class ApplyPeopleImport : TortaVia.Office.Excel.Import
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
            // Each of these twelve headers is read by exact text in CheckData, so this list and
            // the row reads must be changed together.
            return new string[] {"工号","姓名","身份证号码","取证类别","上岗取证申报岗位_装置名称","上岗取证申报岗位_岗位名称","上岗取证考试日期",
                "上岗复证申报岗位_装置名称","上岗复证申报岗位_岗位名称","上岗复证考试日期","人员类别","用工形式"};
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
            if (DataInExcel.Rows.Count <= 0)
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "未找到要导入的数据" });
                return false;
            }

            // Loaded once and reused for every row; the lookups below match device name and
            // position name in memory.
            var equipPostList = GQCertificate.GQPosition.Search<GQPosition>(CustomerToken, default, default, default, default, default, default, default, default, default, false, default, default, default, default, default);

            // i is zero-based and row 1 of the sheet is the header, so messages print i + 2: the
            // first data row (i = 0) is reported as row 2.
            for (int i = 0; i < DataInExcel.Rows.Count; i++)
            {
                // A DBNull cell turns into an empty string through ToString, so blank cells reach
                // the emptiness checks as "".
                var userCode = DataInExcel.Rows[i]["工号"].ToString().Trim();
                var realName = DataInExcel.Rows[i]["姓名"].ToString().Trim();
                var takeType = DataInExcel.Rows[i]["取证类别"].ToString().Trim();
                var applyEquipName = DataInExcel.Rows[i]["上岗取证申报岗位_装置名称"].ToString().Trim();
                var applyEquipPostName = DataInExcel.Rows[i]["上岗取证申报岗位_岗位名称"].ToString().Trim();
                var applyExamDate = DataInExcel.Rows[i]["上岗取证考试日期"].ToString().Trim();

                var reEquipName = DataInExcel.Rows[i]["上岗复证申报岗位_装置名称"].ToString().Trim();
                var reEquipPostName = DataInExcel.Rows[i]["上岗复证申报岗位_岗位名称"].ToString().Trim();
                var reExamDate = DataInExcel.Rows[i]["上岗复证考试日期"].ToString().Trim();
                var iDCard = DataInExcel.Rows[i]["身份证号码"].ToString().Trim();
                var jobstr = DataInExcel.Rows[i]["人员类别"].ToString().Trim();
                var jobRankstr = DataInExcel.Rows[i]["用工形式"].ToString().Trim();
                Guid? equip = null;
                Guid? applyEquip = null;
                Guid? reEquip = null;
                // An unknown work number adds one error and skips every other check for the row;
                // nothing is added to StuList.
                var user = People.GetModelByCache(userCode);
                if (user != null)
                {
                    var userCompany = user.Company;
                    //判断人员是否是当前人的人员范围
                    var isHave = true;
                    // Same-company people pass directly; otherwise Company.ManagementAuthority
                    // decides, and false rejects the row with the out-of-range message.
                    if (PeopleRange != userCompany)
                    {
                        isHave = Company.ManagementAuthority(PeopleRange, userCompany);
                    }
                    
                    if (isHave)
                    {
                        //都不为空则通过
                        IsNullResult(userCode, i, "工号");
                        // The sheet's name is only checked for presence; it is never compared with
                        // the stored name, and StuList takes user.Name.
                        IsNullResult(realName, i, "姓名");
                        
                        DateTime? addexamDate = null;
                        DateTime? exreexamDate = null;

                        // Only the exact trimmed text 取证 runs the first-issue checks; any other
                        // text falls through to the category check further down.
                        if (takeType == "取证")
                        {
                            // && short-circuits, so an empty device name logs only that one error
                            // and the position cell is not checked; the lookup runs only when both
                            // are filled.
                            if (!IsNullResult(applyEquipName, i, "上岗取证申报岗位_装置名称") && !IsNullResult(applyEquipPostName, i, "上岗取证申报岗位_岗位名称"))
                            {
                                // When several records match both names the first one's PositionId
                                // is used; when none match, a not-found error is added and
                                // applyEquip stays null.
                                var applyposition = equipPostList.Where(p => (p.PositionName == applyEquipPostName) && (p.DeviceName == applyEquipName));
                                if (applyposition.Count()>0)
                                {
                                    applyEquip = applyposition.FirstOrDefault()?.PositionId;
                                }
                                else
                                {
                                    Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【上岗取证申报岗位】数据未找到！" });
                                }
                            }
                            // A filled but unparsable date logs a format error, and IsDateResult
                            // then returns DateTime.MinValue, which is stored as the exam date.
                            if (!IsNullResult(applyExamDate, i, "上岗取证考试日期"))
                            {
                                addexamDate = IsDateResult(applyExamDate, i, "上岗取证考试日期");
                            }

                        }
                        // Mirrors the first-issue block with the 复证 columns, filling reEquip and
                        // exreexamDate; since takeType holds one value, at most one of the two
                        // blocks runs for a row.
                        if (takeType == "复证")
                        {
                            if (!IsNullResult(reEquipName, i, "上岗复证申报岗位_装置名称") && !IsNullResult(reEquipPostName, i, "上岗复证申报岗位_岗位名称"))
                            {
                                var reposition = equipPostList.Where(p => (p.PositionName == reEquipPostName) && (p.DeviceName == reEquipName));
                                if (reposition.Count() > 0)
                                {
                                    reEquip = reposition.FirstOrDefault()?.PositionId;
                                }
                                else
                                {
                                    Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【上岗复证申报岗位】数据未找到！" });
                                }
                            }
                            if (!IsNullResult(reExamDate, i, "上岗复证考试日期"))
                            {
                                exreexamDate = IsDateResult(reExamDate, i, "上岗复证考试日期");
                            }
                        }
                        string TakeType = "";
                        //取证类别
                        if (!IsNullResult(takeType, i, "取证类别"))
                        {
                            // Runs after the blocks above: an empty cell has already logged
                            // "cannot be empty", and any text other than the two values logs an
                            // error and leaves TakeType empty.
                            var check = new string[] { "取证", "复证" };
                            if (!check.Contains(takeType))
                            {
                                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【取证类别】列只能为(取证/复证)！" });
                            }
                            else
                            {
                                // Maps 取证 to "0" and 复证 to "1"; TakeType stays "" when the cell
                                // was empty or invalid.
                                switch (takeType)
                                {
                                    case "取证":
                                        TakeType = "0";
                                        break;
                                    case "复证":
                                        TakeType = "1";
                                        break;
                                }
                            }
                        }

                        // Added even when errors were logged for this row, in which case CheckData
                        // still returns false; identity comes from the People record, while ID
                        // card, category and employment form are copied as typed.
                        var stu = new GQCertificateTakeReUser();
                        stu.Username = user.Username;
                        stu.Realname = user.Name;
                        stu.EquipId = equip;
                        stu.TakeType = TakeType;
                        stu.ApplyEquipId = applyEquip;
                        stu.TakeExamDate = addexamDate;
                        stu.ReEquipId = reEquip;
                        stu.ReExamDate = exreexamDate;
                        stu.IDCard = iDCard;
                        stu.Job = jobstr;
                        stu.JobRank = jobRankstr;

                        StuList.Add(stu);
                    }
                    else
                    {
                        Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【" + userCode + "】人员不在当前的管辖范围！" });
                    }
                }
                else
                {
                    Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【" + userCode + "】的人员信息不存在！" });
                }
            }

            // True only when no row added any error.
            return Errors.Count == 0;
        }

        /// <summary>
        /// 字符串非空判断--此方法用于判断字符串非空,内部采用判断长度是否为0,后续类推(错误信息统一放到Error对象中)
        /// </summary>
        /// <param name="val">字符串变量</param>
        /// <param name="line">行数</param>
        /// <param name="lineName">列名称</param>
        /// <returns></returns>
        private bool IsNullResult(string val, int line, string lineName)
        {
            // Logs the "cannot be empty" message with row line + 2 and the column name, and
            // returns true for empty or whitespace, so callers write !IsNullResult(...) to mean
            // "filled".
            if (string.IsNullOrWhiteSpace(val))
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{line + 2}行【{lineName}】列不能为空！" });
            }
            return string.IsNullOrWhiteSpace(val);
        }

        /// <summary>
        /// 数字判断--此方法用于判断字符串是否为数字类型,数字内部采用decimal类型转换(错误信息统一放到Error对象中)
        /// </summary>
        /// <param name="val">字符串变量</param>
        /// <param name="line">行数</param>
        /// <param name="lineName">列名称</param>
        /// <returns></returns>
        private decimal IsNumResult(string val, int line, string lineName)
        {

            decimal token = default;
            if (Decimal.TryParse(val, out var value))
            {
                token = value;
            }
            else
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{line + 2}行【{lineName}】列只可为数字！" });
            }
            return token;
        }

        /// <summary>
        /// 时间判断--此方法用于判断字符串是否为时间类型,时间内部采用DateTime类型转换(错误信息统一放到Error对象中)
        /// </summary>
        /// <param name="val">字符串变量</param>
        /// <param name="line">行数</param>
        /// <param name="lineName">列名称</param>
        /// <returns></returns>
        private DateTime IsDateResult(string val, int line, string lineName)
        {

            DateTime token = DateTime.MinValue;
            // TryParse follows the current culture, so text such as 2022-01-01 parses; on failure
            // the error is added and DateTime.MinValue is returned.
            if (DateTime.TryParse(val, out var value))
            {
                token = value;
            }
            else
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{line + 2}行【{lineName}】列时间格式错误,请修改为例如：2022-01-01的时间类型！" });
            }
            return token;
        }

        /// <summary>
        /// 进行数据提交
        /// 数据库操作必须加事物
        /// </summary>
        protected override bool SavaData()
        {
            // Writes nothing and reports success; StuList holds the parsed rows.
            return true;
        }

        /// <summary>
        /// One entry per row whose person was found and in range, in sheet order.
        /// </summary>
        public List<GQCertificateTakeReUser> StuList = new List<GQCertificateTakeReUser>();
        #endregion
    }
}
