/*
 * Checks an uploaded employee list and prepares new certificate users for the current period,
 * holding them in an in-process cache instead of the database. CheckData sets ApplyID from
 * PeriodID and loads the certificate users already stored under it. For each row it then checks
 * identity, management range, ID-card format and, for renewals, the existing certificate. Rows for
 * employees not yet stored or already queued become CertificateUser objects in certificateUsers.
 * SavaData relies on that list: it projects it into display rows and caches them under a key per
 * importing user.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.IDAL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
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
using System.Text.RegularExpressions;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply
{
    /// <summary>
    /// 岗位证书申报人员/教师员工信息导入类
    /// </summary>
    public class ApplyUserEmpInfoImportZh : TraMSImportBase
    {
        #region 公共属性
        /// <summary>
        /// 申请id
        /// </summary>
        public Guid ApplyID { get; set; }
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
        /// Only the value "复证" changes behaviour: it requires a certificate number per row and
        /// keeps that number on the queued user.
        /// </summary>
        public string importType { get; set; }

        /// <summary>
        /// This holds the certificate users already stored under ApplyID. It is loaded once per
        /// CheckData call and used to skip employees who are already present.
        /// </summary>
        private List<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser> old_pydetail_list;
        #endregion

        #region 四个重写方法
        /// <summary>
        /// 获取导入列名
        /// </summary>
        /// <returns></returns>
        protected override string[] GetColomns()
        {
            //员工号|姓名|性别|身份证号|岗位|工种|操作项目
            return new string[] { "员工号", "姓名", "性别", "身份证号", "岗位", "工种","操作项目" };
        }

        /// <summary>
        /// 检查 Excel 数据
        /// </summary>
        /// <returns></returns>
        protected override bool CheckData()
        {
            // ApplyID must be set before the search below, which filters by it.
            this.ApplyID =  this.PeriodID;// 解决新建情况下的单位申报信息
            //基本检查无错才进入自定义检查
            if (base.CheckData())
            {
                //必须有数据
                if (DataInExcel.Rows.Count <= 0)
                {
                    ShowError(-2, "未找到要导入的数据！");
                    return false;
                }
                else
                {
                    //已填报人员，用于解决重复导入问题
                    old_pydetail_list = CertificateUser.Search<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser>(CustomerToken, null, null, null, null, null, null, this.ApplyID);
                    // i follows the spreadsheet line: it is 2 for the first data row, which
                    // ShowError receives as i - 2 = 0.
                    int i= 1;

                    #region 针对每一行数据做检查
                    foreach (DataRow row in DataInExcel.Rows)
                    {
                        i += 1;

                        //都要检查的内容
                        string empUserName = row["员工号"].ToString().Trim();
                        string empName =row["姓名"].ToString().Trim();
                        string gender = row["性别"].ToString().Trim();
                        string idCard = row["身份证号"].ToString().Trim();
                        string job = row["岗位"].ToString().Trim();
                        string worktype = row["工种"].ToString().Trim();
                        string typename = row["操作项目"].ToString().Trim();
                        // "证书编号" is not in GetColomns, so it is read only when the sheet carries
                        // that column.
                        string certificateNo = row.Table.Columns.Contains("证书编号") ? row["证书编号"].ToString().Trim() : string.Empty;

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




                        #region 身份证检查(如果存在则验证)
                        // An empty ID card is allowed; only a non-empty value must match
                        // idCardReg.
                        if (!string.IsNullOrEmpty(idCard))
                        {
                            if (!idCardReg.IsMatch(idCard))
                            {
                                ShowError(i - 2, "第" + i.ToString() + "行【身份证号】格式不正确！");
                            }
                        }

                        #endregion

                        #region 只有复证的时候,证书编号不能为空
						// The certificate lookup runs even when the number is empty, so an empty
						// number can add a second error for the same row.
						if (importType == "复证")
						{
							if (string.IsNullOrEmpty(certificateNo))
							{
								ShowError(i - 2, "【证书编号】列不能为空！");
							}
							List<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info> zsList = TrainPlan.BLL.Certificate.Info.Search<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info>(CustomerToken, pageInfo: null, CertificateNo: certificateNo, UserName: empUserName);
							if (zsList.Count() == 0)
							{
								ShowError(i - 2, "未找到此该人员证书,请管理员添加!");
							}
						}
                        #endregion

                        #region 将数据json后传到后续步骤
                        //已有此员工的数据则不再添加
                        TortaVia.NetTrmp.TrainPlan.Model.CertificateUser old_pydetail = old_pydetail_list.FirstOrDefault(p => string.Equals(p.Username, empUserName, StringComparison.OrdinalIgnoreCase))
                            ?? certificateUsers.FirstOrDefault(p => string.Equals(p.Username, empUserName, StringComparison.OrdinalIgnoreCase));
                        // The company ID is looked up for every row, including rows that are
                        // skipped as duplicates.
                        string companyId = NetTrmp.Common.BLL.People.GetCompanyIDByUsername(empUserName);
                        // The employee is looked up case-insensitively, first among stored users
                        // and then among those queued from earlier rows. A repeated employee
                        // number in the sheet therefore yields one record, built from its first
                        // row. Rows with errors are queued too, but CheckData then returns false.
                        if (old_pydetail == null)
                        {
                            old_pydetail = new TortaVia.NetTrmp.TrainPlan.Model.CertificateUser();// 所有的数据初始化
                            //新增
                            old_pydetail.Username = empUserName;
                            old_pydetail.Name = empName;
                            old_pydetail.Gender = gender;
                            old_pydetail.Job = job;
                            // Here ApplyID holds PeriodID, which was set at the start of
                            // CheckData.
                            old_pydetail.ApplyID = ApplyID;
                            old_pydetail.WorkType = worktype;
                            old_pydetail.IDCard = idCard;
                            old_pydetail.ID = Guid.NewGuid();
                            old_pydetail.CreateTime = DateTime.Now;
                            old_pydetail.Creator = CurUsername;
                            old_pydetail.DeleteSign = 0;
                            old_pydetail.CompanyId = companyId;
                            old_pydetail.CertificateNo = importType == "复证" ? certificateNo : null;// 只有复证是需要赋值,其他的都置为null
                            old_pydetail.TypeName = typename;
                            certificateUsers.Add(old_pydetail);
                        }
                        #endregion


                    }
                    #endregion
                    // The queue is empty only when every row matched a stored user, because any
                    // other row is queued. That case is reported so that the import fails.
                    if (certificateUsers.Count == 0)
                    {
                        ShowError(-2, "Excel文件中的员工都已经添加过了，所以不用导入！");
                    }
                    // The result is true only when neither the base check nor any row reported an
                    // error.
                    return this.Errors.Count == 0;
                }
            }

            return false;
        }

        /// <summary>
        /// CheckData fills this list and SavaData reads it. Nothing in this class clears it, so
        /// reusing one instance for a second import keeps the earlier rows.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser> certificateUsers = new List<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser>();

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns></returns>
        protected override bool SavaData()
        {
            // ApplyID is cleared first, so the condition below holds and the list is always
            // cached. Later reads of ApplyID see Guid.Empty.
            this.ApplyID = Guid.Empty;
            // Select is lazy: the company and people name lookups run each time the cached
            // sequence is enumerated, not here. ApplyType is copied as the queued objects hold it,
            // and CheckData never sets it.
            var list = certificateUsers.Select(c => new
            {
                c.ID,
                c.CompanyId,
                CompanyName = NetTrmp.Common.BLL.Company.GetCompanyNameByID(c.CompanyId),
                c.Username,
                Name = NetTrmp.Common.BLL.People.GetPeopleNameByUsername(c.Username),
                c.Job,
                ApplyType = c.ApplyType
            });
            #region 缓存文件
            // There is one cache entry per importing user, and removing it first makes a new
            // import replace the previous list.
            string cacheKey = "train_empinfo-" + CurUsername;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
            if (ApplyID == Guid.Empty)
            {
                NetTrmpEnvironment.InProcessCache.Insert(cacheKey, list);
            }
            // The method always returns true, and nothing is written to the database here.
            return true;
            #endregion
        }
        #endregion

        #region private method

        /// <summary>
        /// The pattern accepts a two-digit prefix from the listed set, followed by either 13 digits
        /// (15 characters in all) or 15 digits plus a final digit or x (18 in all). IgnoreCase also
        /// admits X. Only the format is checked, not any checksum.
        /// </summary>
        private Regex idCardReg = new Regex(@"^(11|12|13|14|15|21|22|23|31|32|33|34|35|36|37|41|42|43|44|45|46|50|51|52|53|54|61|62|63|64|65|71|81|82|91)(\d{13}|\d{15}[\dx])$", RegexOptions.IgnoreCase);
        #endregion
    }
}
