/*
 * Checks an uploaded certificate fill-in sheet row by row, then saves the rows it accepts.
 * CheckData runs the base checks and loads the period's certificate users once. For each row it
 * checks the employee's identity, audit state, management range and every required field, and
 * reports each problem through ShowError. While no error has been reported, each row also becomes
 * a CertificateFillin_Info queued in Fillin_Info. SavaData depends on CheckData having filled that
 * list: it saves the queue in one call, then writes each new FillinID back onto the matching
 * certificate user of the period.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.IDAL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Apply;
using TortaVia.NetTrmp.TrainPlan.BLL.Certificate;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apply;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply
{
    /// <summary>
    /// 岗位证书申报人员/教师员工信息导入类
    /// </summary>
    public class ApplyUserEmpInfoImportFillinZh : TraMSImportBase
    {
        #region 公共属性
        /// <summary>
        /// 期次id
        /// </summary>
        public Guid PeriodID { get; set; }
        /// <summary>
        /// 创建者用户名
        /// </summary>
        public string CurUsername { get; set; }
        /// <summary>
        /// 用于调试的客户点编码
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 填报人所在公司id
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// Only the value "复证" changes behaviour: it adds a per-row lookup of an existing
        /// certificate in CheckData.
        /// </summary>
        public string importType { get; set; }
        #endregion

        #region 四个重写方法
        /// <summary>
        /// 获取导入列名
        /// </summary>
        /// <returns></returns>
        protected override string[] GetColomns()
        {
            // CheckData indexes each row by these same header texts, so the two must stay in step
            // when a column is renamed.
            return new string[] { "员工号", "姓名", "代码", "类别", "考核日期", "理论成绩", "实操成绩", "更新日期", "发证日期", "复审日期", "证号", "证书名称", "理论考试视频", "实操考试视频", "备注" };
        }

        /// <summary>
        /// 检查 Excel 数据
        /// </summary>
        /// <returns></returns>
        protected override bool CheckData()
        {
            //基本检查无错才进入自定义检查
            if (base.CheckData())
            {
                //必须有数据
                if (DataInExcel.Rows.Count <= 0)
                {
                    // An empty sheet stops here with row index -2, the same index SavaData uses
                    // for sheet-wide errors.
                    ShowError(-2, "未找到要导入的数据！");
                    return false;
                }
                else
                {
                    //已填报人员，用于解决重复导入问题
                    List<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser> pydetail_list = CertificateUser.Search<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser>(CustomerToken, null, null, null, null, null, null, this.PeriodID);
                    // i follows the spreadsheet line and is raised before each row. The first data
                    // row therefore has i = 2, the line after the header, and ShowError receives i
                    // - 2 = 0, the zero-based row index, while the message text shows 2.
                    int i = 1;
                    #region 针对每一行数据做检查
                    foreach (DataRow row in DataInExcel.Rows)
                    {
                        i += 1;

                        //都要检查的内容
                        string empUserName = row["员工号"].ToString().Trim();
                        string empName = row["姓名"].ToString().Trim();
                        string code = row["代码"].ToString().Trim();
                        string certificateNo = row["证号"].ToString().Trim();
                        string applydate = row["考核日期"].ToString().Trim();
                        string lscore = row["理论成绩"].ToString().Trim();
                        string scscore = row["实操成绩"].ToString().Trim();
                        string updatedate = row["更新日期"].ToString().Trim();
                        string initialdate = row["发证日期"].ToString().Trim();
                        string duedate = row["复审日期"].ToString().Trim();
                        string type = row["类别"].ToString().Trim();
                        string certificeteName = row["证书名称"].ToString().Trim();
                        string lexam = row["理论考试视频"].ToString().Trim();
                        string scexam = row["实操考试视频"].ToString().Trim();
                        string remark = row["备注"].ToString().Trim();
                        if (string.IsNullOrWhiteSpace(empUserName) || string.IsNullOrWhiteSpace(empName))
                        {
                            //员工号和姓名都不能为空
                            ShowError(i - 2, "【员工号】列和【姓名】列不能为空！");
                        }
                        else
                        {
                            //根据编码号从人员表获取姓名
                            TortaVia.NetTrmp.Common.Model.People userBase = NetTrmp.Common.BLL.People.GetModelByCache(empUserName);
                            if (userBase == null)
                            {
                                ShowError(i - 2, "第" + i.ToString() + "行【" + empUserName + "】的人员信息不存在！");
                            }
                            else
                            {
                                //验证员工的账号和员工姓名是否对应
                                // 检查当前用户的审核状态为等待（0）状态。只有这个状态才进行下一步操作

                                if (pydetail_list.Where(a => a.Name.Contains(empUserName) && (a.AuditState ?? 0) == 0 && a.AuditState.HasValue).Count() == 0)
                                {
                                    // A match needs a stored Name that contains the employee
                                    // number as a substring and an AuditState that is set and
                                    // equal to 0. A null AuditState is excluded by HasValue even
                                    // though ?? would map it to 0. This error does not stop the
                                    // name and range checks that follow.
                                    ShowError(i - 2, "第" + i.ToString() + "行【" + empUserName + "】的人员信息不存在填报表中,或正在审核！");
                                }


                                // The sheet name and the stored name are compared ordinally and
                                // case-insensitively, and the management-range check runs only
                                // when they agree.
                                if (!string.Equals(empName, userBase.Name, StringComparison.OrdinalIgnoreCase))
                                {
                                    //　检查，姓名和编码号是否一致
                                    ShowError(i - 2, string.Format("第" + i.ToString() + "行【员工号】和【姓名】不对应，系统中为{0}的编码号对应的姓名为{1}！",
                                        empUserName, userBase.Name));
                                }
                                else
                                {
                                    // A person in the importer's own company needs no authority
                                    // lookup. Otherwise ManagementAuthority decides whether
                                    // PeopleRange may manage that person's company.
                                    if (PeopleRange != userBase.Company)
                                    {
                                        bool hasRange = NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, userBase.Company);
                                        if (!hasRange)
                                        {
                                            ShowError(i - 2, string.Format("第" + i.ToString() + "行【{0}】未在当前人员的管辖范围，不可导入！", userBase.Name));
                                        }
                                    }
                                }


                            }

                        }


                        #region 检查代码格式是否正确
                        // The field checks from here on run for every row whatever the identity
                        // checks found, so one row can add several errors.
                        if (string.IsNullOrEmpty(code))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + code + "】代码不能为空！");
                        }
                        #endregion

                        #region 检查类别格式是否正确
                        if (string.IsNullOrEmpty(type))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + type + "】类别不能为空！");
                        }
                        #endregion

                        #region 检查类别格式是否正确
                        if (string.IsNullOrEmpty(type))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + type + "】类别不能为空！");
                        }
                        #endregion
                        #region 如果没有考核日期,检查不通过
                        if (string.IsNullOrEmpty(applydate))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + applydate + "】考核日期不能为空！");
                        }
                        #endregion

                        #region 如果没有理论成绩,检查不通过
                        if (string.IsNullOrEmpty(lscore))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + lscore + "】理论成绩不能为空！");
                        }
                        #endregion

                        #region 如果没有更新日期,检查不通过
                        if (string.IsNullOrEmpty(updatedate))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + updatedate + "】更新日期不能为空！");
                        }
                        #endregion

                        #region 如果没有发证日期,检查不通过
                        if (string.IsNullOrEmpty(initialdate))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + initialdate + "】发证日期不能为空！");
                        }
                        #endregion

                        #region 如果没有复证日期,检查不通过
                        if (string.IsNullOrEmpty(duedate))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + duedate + "】复证日期不能为空！");
                        }
                        // The parsed values are discarded, because TryParse only decides whether
                        // the text is a date under the current culture. Empty text was reported
                        // above and is skipped here, so it is not reported twice.
                        DateTime initialDateValue, dueDateValue;
                        if (!string.IsNullOrEmpty(initialdate) && !DateTime.TryParse(initialdate, out initialDateValue))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + initialdate + "】发证日期格式不正确！");
                        }
                        if (!string.IsNullOrEmpty(duedate) && !DateTime.TryParse(duedate, out dueDateValue))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + duedate + "】复证日期格式不正确！");
                        }
                        #endregion
                        #region 如果没有证号,检查不通过
                        if (string.IsNullOrEmpty(certificateNo))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + certificateNo + "】证号不能为空！");
                        }
                        #endregion
                        #region 如果没有证书名称,检查不通过
                        if (string.IsNullOrEmpty(certificeteName))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + certificeteName + "】证书名称不能为空！");
                        }
                        #endregion
                        #region 如果没有理论考试视频,检查不通过
                        if (string.IsNullOrEmpty(lexam))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + lexam + "】理论考试视频不能为空！");
                        }
                        #endregion
                        #region 如果没有实操考试视频,检查不通过
                        if (string.IsNullOrEmpty(scexam))
                        {
                            ShowError(i - 2, "第" + i.ToString() + "行【" + scexam + "】实操考试视频不能为空！");
                        }
                        #endregion

                        #region 只有复证的时候,证书编号不能为空
                        // Only the "复证" import type also requires that a certificate with this
                        // number already exists for this employee.
                        if (importType == "复证")
                        {
                            if (string.IsNullOrEmpty(certificateNo))
                            {
                                ShowError(i - 2, "【证书编号】列不能为空！");
                            }
                            // The search filters on both certificate number and employee number,
                            // so a number held by a different employee counts as not found.
                            List<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info> zsList = TrainPlan.BLL.Certificate.Info.Search<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info>(CustomerToken, pageInfo: null, CertificateNo: certificateNo, UserName: empUserName);
                            if (zsList.Count() == 0)
                            {
                                ShowError(i - 2, "未找到此该人员证书,请管理员添加!");
                            }
                        }
                        #endregion

                        #region 将数据json后传到后续步骤
                        // A record is queued for each row while no error has been reported; once
                        // an error exists nothing will be saved, so later rows are only checked.
                        if (this.Errors.Count == 0)
                        {

                            // Each queued record gets a fresh FillinID, which SavaData later
                            // copies onto the matching certificate user.
                            TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info model = new TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info();// 所有的数据初始化
                            //新增

                            model.FillinID = Guid.NewGuid();
                            // The name is stored as the sheet name followed by the employee number
                            // in parentheses, and SavaData searches certificate users by this
                            // combined text.
                            model.Name = empName + "(" + empUserName + ")";
                            // The company ID and name come from the employee number, not from the
                            // sheet.
                            model.CompanyID = NetTrmp.Common.BLL.People.GetCompanyIDByUsername(empUserName);
                            model.CompanyName = NetTrmp.Common.BLL.Company.GetCompanyNameByID(model.CompanyID);
                            model.Code = code;
                            model.Type = type;
                            // The appraisal date, scores and update date are kept as the sheet's
                            // trimmed text; only the issue and review dates below are converted to
                            // DateTime.
                            model.AppraisalDate = applydate;
                            model.Lscore = lscore;
                            model.SCscore = scscore;
                            model.UpdateDate = updatedate;
                            // Convert.ToDateTime throws on text it cannot parse; the checks above
                            // report such text as an error, so this line is reached only when it parses.
                            model.InitialDate = Convert.ToDateTime(initialdate);
                            model.DueDate = Convert.ToDateTime(duedate);
                            model.CertificateNo = certificateNo;
                            model.CertificeteName = certificeteName;
                            // CreateTime uses the server's local time.
                            model.CreateTime = DateTime.Now;
                            model.Creator = CurUsername;
                            model.DeleteSign = 0;
                            model.LExam = lexam;
                            model.SCExam = scexam;
                            model.Remark = remark;

                            // The record is serialized to JSON, and the object that
                            // CustomerFormBase.Parse builds from that text is what gets queued,
                            // rather than model itself.
                            string infoJson = JsonConvert.SerializeObject(model);
                            TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info model_otherType = CustomerFormBase.Parse<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info>(infoJson);
                            Fillin_Info.Add(model_otherType);
                        }
                        #endregion


                    }
                    #endregion
                    // The result is true only when neither the base check nor any row reported an
                    // error, and Fillin_Info then holds one record per row.
                    return this.Errors.Count == 0;
                }
            }

            // This line is reached when the base check fails, and Fillin_Info is left untouched.
            return false;
        }

        /// <summary>
        /// The list is filled only by CheckData and read by SavaData, so SavaData sees an empty
        /// list unless CheckData ran first on the same instance.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info> Fillin_Info = new List<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info>();
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        protected override bool SavaData()
        {
            #region 缓存文件
            // All queued records go to ImportMuliDataTran in a single call, and the
            // certificate-user links are written only when it reports success.
            if (CertificateFillin_Info.ImportMuliDataTran(CustomerToken, Fillin_Info))
            {
                // 修改证书使用人表中的FillinID
                foreach (var model in Fillin_Info)
                {
                    #region 之前的Fillin_Info
                    // The period's certificate user is found by the combined name-and-number text.
                    // Only the first match is updated, and a record with no match is skipped
                    // without an error.
                    TortaVia.NetTrmp.TrainPlan.Model.CertificateUser certificateUser = CertificateUser.Search<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser>(CustomerToken, null, null, null, null, null, null, this.PeriodID, model.Name).FirstOrDefault();
                    if (certificateUser != null)
                    {
                        certificateUser.FillinID = model.FillinID;
                        CertificateUser.Update(CustomerToken, certificateUser);
                    }
                    #endregion
                }
                // The result is true once the bulk save succeeded, however many certificate users
                // were found and updated.
                return true;
            }
            else
            {
                // A failed bulk save is reported as a sheet-wide error, and no certificate user is
                // updated.
                ShowError(-2, "数据保存失败！");
                return false;
            }
            #endregion
        }
        #endregion
    }
}
