/*
 * Validates an uploaded Excel sheet of people applying for skill level certification and turns
 * each accepted row into a GQCertificateSkillLevelUser. GetColomns gives the expected headers.
 * CheckData reads every row, finds the person by work number, checks management range and field
 * formats, and adds each problem to Errors with a sheet row number. SavaData stores nothing, so
 * the built models can only be reached through StuList. CustomerToken and PeopleRange must be set
 * before CheckData runs. ApplyPeopleSkillImportTemplate builds an empty table with the same
 * headers.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using TortaVia.Utility.Process;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import.SkillLevel
{
    /// <summary>
    /// Overrides GetColomns, CheckData and SavaData of the Excel import base; results go to StuList
    /// and problems to the inherited Errors list.
    /// </summary>
    public class ApplyPeopleSkillImport : TortaVia.Office.Excel.Import
    {
        #region Properties

        public Guid FormId { get; set; }

        /// <summary>
        /// Customer token used for both category lookups in CheckData; it must be set before
        /// validation.
        /// </summary>
        public string CustomerToken { get; set; }

        public string CurUsername { get; set; }

        /// <summary>
        /// Company the importing user acts for. A row passes the range check when the person's
        /// company equals it or when Company.ManagementAuthority returns true for it.
        /// </summary>
        public string PeopleRange { get; set; }

        #endregion

        /// <summary>
        /// Header texts used to index each DataRow by name; they must match GetColomns and the
        /// template exactly.
        /// </summary>
        private const string colNameNumber = "工号";
        private const string colNameRealName = "姓名";
        private const string colNameDegree = "文化程度";
        private const string colNameYears = "岗位年限";
        private const string colNameOriginalLlevel = "原技术等级";
        private const string colNameOriginaleLevelName = "原技术等级工种名称";
        private const string colNameOriginalLevelDate = "原技术等级取证日期";
        private const string colNameOriginalLevelNumber = "原证书编号";
        private const string colNameApplyLevel = "申请认定等级";
        private const string colNameApplyLevelName = "申请工种名称";
        private const string colNameShift = "班次";
        private const string colNameCompanyTel = "单位电话";
        private const string colNameTelPhone = "手机号码";

        /// <summary>
        /// Returns the 13 expected headers in sheet order, written again as literals that must stay
        /// equal to the constants above.
        /// </summary>
        protected override String[] GetColomns()
        {
            string[] cols = { "工号", "姓名", "文化程度","岗位年限","原技术等级","原技术等级工种名称",
                                "原技术等级取证日期","原证书编号","申请认定等级","申请工种名称","班次","单位电话","手机号码"      
                            };

            return cols;
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        protected override Boolean CheckData()
        {
            // Base checks run first; if they fail, no row is examined.
            if (!base.CheckData()) return false;

            // An empty sheet adds a single error and stops, leaving StuList empty.
            if (this.DataInExcel.Rows.Count <= 0)
            {
                this.Errors.Add(new ErrorInfo()
                {
                    ErrorCode = -1,
                    IntValue = -2,
                    ShowMessage = "未找到要导入的数据"
                });
                return false;
            }

            //获取等级表分类
            var costTypesDegree = Common.CostType.Search<CostType>(CustomerToken, null, (int)Model.Enums.MoudleId.Qualifications_Type, null, null, null, null, null, false, null, false, null, 0);
            // This list, found by a fixed module number, checks both the original level and the
            // applied level.
            var costTypes = Common.CostType.Search<CostType>(CustomerToken, null, 603901, null, null, null, null, null, false, null, false, null, 0);
            // Messages report row i + 2, e.g. index 0 is reported as row 2.
            for (int i = 0; i < this.DataInExcel.Rows.Count; i++)
            {
                #region 检查每行数据

                // A DBNull cell's ToString gives an empty string, so blank cells become "" after
                // Trim, never null.
                string number = this.DataInExcel.Rows[i][colNameNumber].ToString().Trim();
                string realname = this.DataInExcel.Rows[i][colNameRealName].ToString().Trim();
                string degree = this.DataInExcel.Rows[i][colNameDegree].ToString().Trim();
                string years = this.DataInExcel.Rows[i][colNameYears].ToString().Trim();
                string originalLlevel = this.DataInExcel.Rows[i][colNameOriginalLlevel].ToString().Trim();
                string orginaleLevelName = this.DataInExcel.Rows[i][colNameOriginaleLevelName].ToString().Trim();
                string originalLevelDate = this.DataInExcel.Rows[i][colNameOriginalLevelDate].ToString().Trim();
                string originalLevelNumber = this.DataInExcel.Rows[i][colNameOriginalLevelNumber].ToString().Trim();
                string applyLevel = this.DataInExcel.Rows[i][colNameApplyLevel].ToString().Trim();
                string applyLevelName = this.DataInExcel.Rows[i][colNameApplyLevelName].ToString().Trim();
                string shift = this.DataInExcel.Rows[i][colNameShift].ToString().Trim();
                string companyTel = this.DataInExcel.Rows[i][colNameCompanyTel].ToString().Trim();
                string telPhone = this.DataInExcel.Rows[i][colNameTelPhone].ToString().Trim();

                // The person is found by work number through the people cache. If there is no
                // match, no field checks run and only a "not found" error is logged for the row.
                var people = NetTrmp.Common.BLL.People.GetModelByCache(number);
                if (people != null)
                {
                    var company = people.Company;
                    //验证管辖范围
                    bool flag = true;
                    // A matching company needs no call. Otherwise ManagementAuthority decides, and
                    // a false result skips the row with an out-of-range error.
                    if(PeopleRange != company)
                    {
                        flag = NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, company);
                    }

                    if (flag)
                    {
                        #region 检查工号 如果获取了人员信息则不会为空
                        // Field errors from here on are logged but do not stop the model from
                        // being built and added to StuList, so such a row still appears there
                        // while CheckData returns false.
                        IsNullResult(number, i, colNameNumber);
                        #endregion 检查工号

                        #region 检查姓名
                        IsNullResult(realname, i, colNameRealName);
                        #endregion 检查姓名

                        #region 检查文化程度
                        // Education is optional; when present it must equal a category Name
                        // exactly, case included.
                        if (!string.IsNullOrWhiteSpace(degree))
                        {
                            bool degreeFlag = costTypesDegree.Any(c => c.Name == degree);                        
                            if ( !degreeFlag)
                            {
                                this.Errors.Add(new ErrorInfo()
                                {
                                    ErrorCode = -1,
                                    IntValue = -2,
                                    ShowMessage = "第" + (i + 2) + "行【" + colNameDegree + "】列数据不匹配！"
                                });
                            }
                        }
                        #endregion 检查文化程度

                        #region 检查原技术等级
                        // Original and applied levels are both optional, and each must exactly
                        // match a Name in the same level list.
                        if (!string.IsNullOrWhiteSpace(originalLlevel))
                        {
                            bool degreeFlag = costTypes.Any(o => o.Name == originalLlevel);
                            if ( !degreeFlag)
                            {
                                this.Errors.Add(new ErrorInfo()
                                {
                                    ErrorCode = -1,
                                    IntValue = -2,
                                    ShowMessage = "第" + (i + 2) + "行【" + colNameOriginalLlevel + "】列数据不匹配！"
                                });
                            }
                        }
                        #endregion 检查原技术等级

                        #region 检查申请认定等级
                        if (!string.IsNullOrWhiteSpace(applyLevel))
                        {
                            bool degreeFlag = costTypes.Any(o => o.Name == applyLevel);
                            if ( !degreeFlag)
                            {
                                this.Errors.Add(new ErrorInfo()
                                {
                                    ErrorCode = -1,
                                    IntValue = -2,
                                    ShowMessage = "第" + (i + 2) + "行【" + colNameApplyLevel + "】列数据不匹配！"
                                });
                            }
                        }
                        #endregion 检查申请认定等级

                        #region 检查原技术等级取证日期
                        DateTime originalLevelTime = DateTime.MinValue;
                        // A blank date logs an empty-cell error and keeps MinValue. A non-blank
                        // date that fails to parse logs a format error and also gives MinValue, so
                        // the model gets MinValue in both cases.
                        if (!IsNullResult(originalLevelDate, i, colNameOriginalLevelDate))
                        {
                            originalLevelTime = IsDateResult(originalLevelDate, i, colNameOriginalLevelDate);
                        }
                        #endregion 原技术等级取证日期

                        #region 检查岗位年限
                        // Always parsed, so a blank cell gets the digits-only error, not the
                        // empty-cell one, and yields 0.
                        var year = IsNumResult(years, i, colNameYears);
                        #endregion 检查岗位年限

                        #region 检查原技术等级工种名称
                        IsNullResult(orginaleLevelName, i, colNameOriginaleLevelName);
                        #endregion 检查原技术等级工种名称

                        #region 检查原证书编号
                        IsNullResult(originalLevelNumber, i, colNameOriginalLevelNumber);
                        #endregion 原证书编号

                        #region 检查申请工种名称
                        IsNullResult(applyLevelName, i, colNameApplyLevelName);
                        #endregion 检查申请工种名称

                        #region 检查班次
                        int? shifts = null;
                        // Shift is optional: a blank leaves it null, while text that is not an
                        // integer, e.g. "1.5", logs an error and stores 0.
                        if (!string.IsNullOrEmpty(shift))
                        {
                            shifts =  IsIntNumResult(shift, i, colNameShift);
                        }
                        #endregion 检查班次

                        GQCertificateSkillLevelUser model = new GQCertificateSkillLevelUser();
                        model.Username = people.Username;
                        model.Realname = people.Name;
                        model.Degree = degree;
                        // Convert.ToInt32 rounds the decimal to the nearest integer, with ties
                        // going to even, e.g. 2.5 becomes 2 and 3.7 becomes 4; a value outside the
                        // int range throws OverflowException.
                        model.Years = Convert.ToInt32(year);
                        model.OriginalLlevel = originalLlevel;
                        model.OrginaleLevelName = orginaleLevelName;
                        model.OriginalLevelDate = originalLevelTime;
                        model.OriginalLevelNumber = originalLevelNumber;
                        model.ApplyLevel = applyLevel;
                        model.ApplyLevelName = applyLevelName;
                        // Mobile and company phone numbers are copied as typed, with no checks.
                        model.TelPhone = telPhone;
                        model.Shift = shifts;
                        model.CompanyTel = companyTel;
                        StuList.Add(model);

                    }
                    else
                    {
                        //人员不在管辖范围内
                        this.Errors.Add(new ErrorInfo()
                        {
                            ErrorCode = -1,
                            IntValue = -2,
                            ShowMessage = "第" + (i + 2) + "行【" + number + "】人员不在当前的管辖范围！"
                        });
                    }
                } 
                 else
                    {
                        //如果没有获取到人员信息
                        this.Errors.Add(new ErrorInfo()
                        {
                            ErrorCode = -1,
                            IntValue = -2,
                            ShowMessage = "第" + (i + 2) + "行【" + number + "】的人员信息不存在！"
                        });
                    }
            }

            #endregion 检查每行数据

            // True only when no error was recorded, including errors for rows whose models were
            // still added.
            return this.Errors.Count == 0;
        }



        // 判断输入项是否为空
        private Boolean IsNullResult(string val,int line,string lineName)
        {
            // Blank means null, empty or whitespace only. It logs an error and returns true, so
            // the date check can skip parsing.
            if (string.IsNullOrWhiteSpace(val))
            {
                this.Errors.Add(new ErrorInfo()
                {
                    ErrorCode = -1,
                    IntValue = -2,
                    ShowMessage = "第" + (line + 2) + "行【" + lineName + "】列不能为空！"
                });
            }

            // 返回是否为空
            return string.IsNullOrWhiteSpace(val);
        }

        // 判断输入项是否为decimal小数
        private decimal IsNumResult(string val, int line, string lineName)
        {
            // 赋初始值为0
            decimal years = 0;
            // 判断是否为 小数
            decimal parsed;
            // Parses with the current culture. A failure logs one error and returns 0.
            if (decimal.TryParse(val, out parsed))
            {
                years = parsed;
            }
            else
            {
                this.Errors.Add(new ErrorInfo()
                {
                    ErrorCode = -1,
                    IntValue = -2,
                    ShowMessage = "第" + (line + 2) + "行【" + lineName + "】列只可为数字！"
                });
            }
            return years;
        }

        // 判断输入项是否为int号
        private int IsIntNumResult(string val, int line, string lineName)
        {
            // 赋初始值为0
            int shift =  0;
            // 判断是否为 整数
            int parsed;
            // Accepts only integers in int range, e.g. "3" gives 3, but "3.0" logs an error and
            // returns 0.
            if (int.TryParse(val, out parsed))
            {
                shift = parsed;
            }
            else
            {
                this.Errors.Add(new ErrorInfo()
                {
                    ErrorCode = -1,
                    IntValue = -2,
                    ShowMessage = "第" + (line + 2) + "行【" + lineName + "】列只可为数字！"
                });
            }
            return shift;
        }


        // 判断输入项是否为日期
        private DateTime IsDateResult(string val, int line, string lineName)
        {
            // 赋初始值为MinValue
            DateTime originalLevelTime = DateTime.MinValue;
            // 判断是否为 日期
            DateTime parsed;
            // Parses with the current culture. Any failure logs an error and returns
            // DateTime.MinValue, which the caller stores as is.
            if (DateTime.TryParse(val, out parsed))
            {
                originalLevelTime = parsed;

            }
            else
            {
                this.Errors.Add(new ErrorInfo()
                {
                    ErrorCode = -1,
                    IntValue = -2,
                    ShowMessage = "第" + (line + 2) + "行【" + lineName + "】列时间格式错误,请修改为例如：2022-01-01的时间类型！"
                });
            }

            return originalLevelTime;
        }




        /// <summary>
        /// Reports success without writing anything; the validated models stay in StuList.
        /// </summary>
        protected override bool SavaData()
        {
            return true;
        }

        /// <summary>
        /// CheckData fills it with one model per found, in-range row, in sheet order, and does not
        /// clear it first, so a second run appends to the same list.
        /// </summary>
        public List<GQCertificateSkillLevelUser> StuList = new List<GQCertificateSkillLevelUser>();

    }

    /// <summary>
    /// Builds the download template: a DataTable with only header columns and no rows.
    /// </summary>
    public class ApplyPeopleSkillImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            // Must keep the same texts and order as GetColomns, so a filled template has the
            // headers CheckData looks up by name.
            string[] columnsName = { "工号","姓名","文化程度","岗位年限","原技术等级","原技术等级工种名称",
                                "原技术等级取证日期","原证书编号","申请认定等级","申请工种名称","班次","单位电话","手机号码"         
                            };

            this.TableValue = new DataTable();

            foreach (string name in columnsName)
            {
                TableValue.Columns.Add(name);
            }
            return true;
        }
    }
}
