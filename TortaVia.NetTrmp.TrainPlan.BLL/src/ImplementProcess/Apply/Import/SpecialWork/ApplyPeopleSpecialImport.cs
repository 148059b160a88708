/*
 * Validates a batch sheet of special-operation workers and turns each row into a
 * GQCertificateSpecialUser in StuList. CheckData, an override of the base Import class, loads the
 * allowed degree entries once, then for each row resolves the person by work number, checks the
 * person falls within PeopleRange, and checks the optional degree cell against those entries.
 * Messages go to the inherited Errors collection with sheet row numbers, and SavaData stores
 * nothing, so StuList is the output.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using GQCertificateSpecialUser = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser;
using TortaVia.Office.Excel;
using TortaVia.Utility.Process;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import.SpecialWork
{
    /// <summary>
    /// 特种作业人员批量操作工作资格证取证申报
    /// </summary>
    public class ApplyPeopleSpecialImport : TortaVia.Office.Excel.Import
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
            // Six headers read by exact text in CheckData; the matching template class lists the
            // same six in the same order.
            return new string[] {"工号","姓名","身份证号码","文化程度","人员类别","用工形式"};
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
            // Loaded once for all rows and filtered by the Qualifications_Type module id; each
            // row's degree is compared against these entries' Name.
            var degrees = Common.CostType.Search<CostType>(CustomerToken, default, (int)Model.Enums.MoudleId.Qualifications_Type,null, default, default, null,default, false,null,false,null, 0, null);

            // Messages print i + 2 because i is zero-based and row 1 is the header.
            for (int i = 0; i < DataInExcel.Rows.Count; i++)
            {
                var userCode = DataInExcel.Rows[i]["工号"].ToString().Trim();
                var realName = DataInExcel.Rows[i]["姓名"].ToString().Trim();
                var degree = DataInExcel.Rows[i]["文化程度"].ToString().Trim();
                var iDCard = DataInExcel.Rows[i]["身份证号码"].ToString().Trim();
                var jobstr = DataInExcel.Rows[i]["人员类别"].ToString().Trim();
                var jobRankstr = DataInExcel.Rows[i]["用工形式"].ToString().Trim();
                // An unknown work number logs one error and the row is not added.
                var user = People.GetModelByCache(userCode);
                if (user != null)
                {
                    var userCompany = user.Company;
                    //判断人员是否是当前人的人员范围
                    var isHave = true;
                    // People in the importer's own company pass without a lookup; others need
                    // Company.ManagementAuthority to allow PeopleRange over their company.
                    if (PeopleRange != userCompany)
                    {
                        isHave = Company.ManagementAuthority(PeopleRange, userCompany);
                    }

                    if (isHave)
                    {
                        //都不为空则通过
                        IsNullResult(userCode, i, "工号");
                        // The name cell is only checked for presence; StuList takes the stored
                        // name from People.
                        IsNullResult(realName, i, "姓名");
                        // Degree is optional: an empty cell passes, and a filled one must equal
                        // some entry's Name exactly, case included, or the row gets a mismatch
                        // error.
                        if (!string.IsNullOrWhiteSpace(degree))
                        {
                            if (!degrees.Any(c=>c.Name == degree))
                            {
                                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【文化程度】列数据不匹配！" });
                            }
                        }

                        // Built even when errors were logged for this row; identity comes from the
                        // People record, the rest is copied as typed.
                        var stu = new GQCertificateSpecialUser();
                        stu.Username = user.Username;
                        stu.Realname = user.Name;
                        stu.Degree = degree;
                        stu.IDCard = iDCard;
                        stu.Job = jobstr;
                        stu.JobRank = jobRankstr;

                        StuList.Add(stu);
                    }
                    else
                    {
                        Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【" + userCode + "】人员不在当前的管辖范围！"});
                    }
                }
                else
                {
                    Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{i + 2}行【" + userCode + "】的人员信息不存在！"});
                }
            }

            // True only when no error was collected from any row.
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
            // Logs the error at once and returns true for empty or whitespace, so the result reads
            // as "missing".
            if (string.IsNullOrWhiteSpace(val))
            {
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{line + 2}行【{lineName}】列不能为空！"});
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
                Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = $"第{line + 2}行【{lineName}】列只可为数字！"});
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
            // Nothing is saved here; StuList carries the result.
            return true;
        }

        /// <summary>
        /// Rows whose person exists and is in range, in sheet order.
        /// </summary>
        public List<GQCertificateSpecialUser> StuList = new List<GQCertificateSpecialUser>();
        #endregion
    }
}
