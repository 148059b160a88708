/*
 * Validates and saves an Excel import of employee certificate data for one application (ApplyID).
 * CheckData first loads the application's fill-in rows and checks every Excel row, collecting all
 * errors rather than stopping at the first. For each employee with a pending fill-in row, it
 * builds a CertificateFillin_Info entry. SavaData then uses the ApplyData and
 * certificateFillinInfo that CheckData left behind: it links each matching CertificateUser record
 * to the entry's FillinID and adds or updates the fill-in record. SavaData therefore depends on
 * CheckData having run first on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apply;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using Newtonsoft.Json;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply.Import
{
    /// <summary>
    /// 员工培训-变更管理-员工取、验证数据（导入）
    /// </summary>
    public class DuplicateCertificateImport : TraMSImportBase
    {
        /// <summary>
        /// ApplyID selects both the fill-in rows and the application model; CustomerToken is passed
        /// to every data call; CurUsername becomes the Creator of each saved entry.
        /// </summary>
        public Guid ApplyID { get; set; }
        public string CustomerToken { get; set; }
        public string CurUsername { get; set; }
        public string PeopleRange { get; set; }
        /// <summary>
        /// Filled by CheckData with one parsed entry per Excel row whose employee has a pending
        /// fill-in row, and read by SavaData; two Excel rows for the same employee add two entries.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info> certificateFillinInfo = new List<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info>();
        /// <summary>
        /// Holds the GetUserFillin result that CheckData loads, so SavaData can match users again
        /// without a new query.
        /// </summary>
        public DataTable ApplyData = new DataTable();

        /// <summary>
        /// These headers must match the Excel columns, because CheckData reads each row by these
        /// exact names; DuplicateCertificateTemplate produces the same ten headers.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[] { "员工号", "姓名", "证书等级", "取证时间", "到期时间", "发证机关", "考核成绩", "类别", "证书编号", "证书名称" };

        }

        /// <summary>
        /// Returns true only when Errors is empty at the end; rows with errors can still add
        /// entries to certificateFillinInfo, but the false result is what blocks the save.
        /// </summary>
        protected override bool CheckData()
        {
            if (!base.CheckData())
            {
                return false;
            }
            // An empty sheet is reported under index -2, the same index used for file-level errors
            // below.
            if (DataInExcel.Rows.Count <= 0)
            {
                this.ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            //查询填报表，检查文件中的人员是否已填报2023-06-29，同个变更资质可单独导入
            ApplyData = CertificateApply.GetUserFillin(CustomerToken, null, null, null, null, null, ApplyID);
            //转为新类型
            var dataList = ApplyData.AsEnumerable().Select(t =>
            {
                // The projection yields Username, NoName and CertificateNo, which the per-row
                // matching below relies on; the charger display strings are computed but are not
                // read later in this method.
                Guid? ID = t.Field<Guid?>("ID");
                Guid? FillinID = t.Field<Guid?>("FillinID");
                Guid? ApplyID = t.Field<Guid?>("ApplyID");
                string CompanyName = t.Field<string>("CompanyName");
                string ImpChargerID = People.GetPeopleNameByUsername(t.Field<string>("ImpChargerID")) + "(" + t.Field<string>("ImpChargerID") + ")";
                string PlanChargerID = People.GetPeopleNameByUsername(t.Field<string>("PlanChargerID")) + "(" + t.Field<string>("PlanChargerID") + ")";
                int AuditState = t.Field<int>("AuditState");
                var Name = t.Field<string>("Name");
                // Username is taken from between the last "(" and ")" of Name, so an Excel 员工号 of
                // "u01" matches a Name of "abc(u01)".
                string Username = Regex.Replace(t.Field<string>("Name"), @"(.*\()(.*)(\).*)", "$2");
                string ApplyType = t.Field<int?>("ApplyType") == 0 ? "取证" : "复证";
                string isImplement = t.Field<int?>("isImplement") == 0 ? "未填报" : "已填报";
                string TypeName = t.Field<string>("TypeName");
                string Creator = t.Field<string>("Creator");
                int DeleteSign = t.Field<int>("DeleteSign");
                string NoName = t.Field<string>("NoName");
                string CertificateNo = t.Field<string>("CertificateNo");
                return new { ID, FillinID, ApplyID, CompanyName, ImpChargerID, PlanChargerID, AuditState, Name, Username, ApplyType, isImplement, TypeName, Creator, DeleteSign, NoName, CertificateNo };
            }).ToList();
            // The application model supplies the company, charger, phone and TypeID values copied
            // into every entry built below.
            var model = CertificateApply.GetModel(CustomerToken, ApplyID);
            // i becomes 2 for the first data row, so messages name spreadsheet row 2 (the header
            // being row 1), while ShowError receives i - 2, which is 0 for that row.
            int i = 1;
            foreach (DataRow row in DataInExcel.Rows)
            {
                i++;
                string userName = row["员工号"].ToString().Trim();
                string name = row["姓名"].ToString().Trim();
                string level = row["证书等级"].ToString().Trim();
                string initialDateText = row["取证时间"].ToString().Trim();
                string dueDateText = row["到期时间"].ToString().Trim();
                string authority = row["发证机关"].ToString().Trim();
                string score = row["考核成绩"].ToString().Trim();
                string category = row["类别"].ToString().Trim();
                string noName = row["证书编号"].ToString().Trim();
                string certificateName = row["证书名称"].ToString().Trim();
                DateTime? initialDate = null;
                DateTime? dueDate = null;
                double? scoreValue = null;
                #region 核对
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(name))
                {
                    this.ShowError(i - 2, "第" + i + "行【员工号】列和【姓名】列不能为空！");
                }
                else
                {
                    var userEntity = People.GetModelByCache(userName);
                    if (userEntity == null)
                    {
                        this.ShowError(i - 2, "第" + i + "行【" + userName + "】的人员信息不存在！");
                    }
                    else
                    {
                        // The name comparison ignores case, but whitespace inside the name must
                        // still match exactly.
                        if (!string.Equals(name, userEntity.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            this.ShowError(i - 2, string.Format("第" + i + "行【员工号】和【姓名】不对应，系统中为{0}的编码号对应的姓名为{1}！", userName, userEntity.Name));
                        }
                    }
                }
                if (string.IsNullOrWhiteSpace(level))
                {
                    this.ShowError(i - 2, "第" + i + "行【证书等级】列不能为空！");
                }
                if (string.IsNullOrWhiteSpace(initialDateText))
                {
                    this.ShowError(i - 2, "第" + i + "行【取证时间】列不能为空！");
                }
                else
                {
                    // Dates are parsed with DateTime.TryParse under the current culture, so
                    // formats other than yyyy-MM-dd may also be accepted.
                    if (DateTime.TryParse(initialDateText, out var d))
                    {
                        initialDate = d;
                    }
                    else
                    {
                        this.ShowError(i - 2, "第" + i + "行【取证时间】时间格式错误,格式：yyyy-MM-dd,例如：2022-01-01！");
                    }
                }
                if (string.IsNullOrWhiteSpace(dueDateText))
                {
                    this.ShowError(i - 2, "第" + i + "行【到期时间】列不能为空！");
                }
                else
                {
                    if (DateTime.TryParse(dueDateText, out var dd))
                    {
                        dueDate = dd;
                    }
                    else
                    {
                        this.ShowError(i - 2, "第" + i + "行【到期时间】时间格式错误,格式：yyyy-MM-dd,例如：2022-01-01！");
                    }
                }
                if (string.IsNullOrWhiteSpace(authority))
                {
                    this.ShowError(i - 2, "第" + i + "行【发证机关】列不能为空！");
                }
                if (string.IsNullOrWhiteSpace(score))
                {
                    this.ShowError(i - 2, "第" + i + "行【考核成绩】列不能为空！");
                }
                else
                {
                    // The score must parse as a double; an unparsed value leaves scoreValue null
                    // and records an error.
                    if (Double.TryParse(score, out var ddd))
                    {
                        scoreValue = ddd;
                    }
                    else
                    {
                        this.ShowError(i - 2, "第" + i + "行【考核成绩】格式错误！");
                    }
                }
                if (string.IsNullOrWhiteSpace(category))
                {
                    this.ShowError(i - 2, "第" + i + "行【类别】列不能为空！");
                }
                else
                {
                    // Only the exact strings 取证 and 复证 are accepted; for 取证 the certificate number
                    // and name are also required from the sheet.
                    if (category != "取证" && category != "复证")
                    {
                        this.ShowError(i - 2, "第" + i + "行【类别】内容错误，类别只可为：取证或复证！");
                    }
                    else
                    {
                        if (category == "取证")
                        {
                            if (string.IsNullOrWhiteSpace(noName) || string.IsNullOrWhiteSpace(certificateName))
                            {
                                this.ShowError(i - 2, "第" + i + "行类别为：[取证]【证书编号】列和【证书名称】列不能为空！");
                            }
                        }
                    }
                }
                #endregion
                // Only fill-in rows with AuditState 0 for this employee are considered; an Excel
                // row whose employee has none adds no entry and raises no error of its own.
                var pendingApplies = dataList.Where(p => p.Username == userName && p.AuditState == 0).ToList();
                if (pendingApplies.Count > 0)
                {
                    // With several pending rows for one employee, only the first in query order is
                    // used.
                    var modelSet = pendingApplies[0];
                    if (modelSet.ApplyType != category)
                    {
                        this.ShowError(i - 2, "第" + i + "行取验证类型为：" + modelSet.ApplyType + ",您填写的类别为：" + category + "，请进行修改！");
                    }
                    // For any category other than 取证, the sheet's number and name are replaced:
                    // noName takes the pending row's NoName and certificateName takes its
                    // CertificateNo column.
                    if (category != "取证")
                    {
                        // Because of this, a 复证 row's own 证书编号 and 证书名称 cells are ignored.
                        noName = modelSet.NoName;
                        certificateName = modelSet.CertificateNo;
                    }
                    //用于保存前的Model
                    var CertificateFillinInfo = new TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info()
                    {
                        FillinID = modelSet.FillinID ?? Guid.NewGuid(),
                        CompanyID = model.CompanyId,
                        CompanyName = model.CompanyName,
                        Sources = 0,
                        CertificateNo = noName,
                        CertificeteName = certificateName,
                        Authority = authority,
                        ObtainType = category,   //变更类型为取证或复证
                        Level = level,
                        Category = "1", //默认为资质
                        Score = scoreValue,
                        CertificateID = null,
                        InitialDate = initialDate,
                        DueDate = dueDate.GetValueOrDefault(),
                        ImpChargerID = model.ImpChargerID,
                        ImpChargerPhone = model.ImpChargerPhone,
                        PlanChargerID = model.PlanChargerID,
                        AuditState = 0,
                        TypeID = model.TypeID,
                        DeleteSign = 0,
                        Creator = CurUsername,
                        CreateTime = System.DateTime.Now,
                        UserName = userName
                    };
                    // The entry is serialized to JSON and read back with CustomerFormBase.Parse;
                    // the parsed copy, not the object built above, is what gets stored and later
                    // saved.
                    string str = JsonConvert.SerializeObject(CertificateFillinInfo);
                    var _Model = CustomerFormBase.Parse<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info>(str);
                    //把需要保存或修改的model加入List列表
                    this.certificateFillinInfo.Add(_Model);
                }

            }
            // This error is added even when other rows already failed, so an all-unmatched sheet
            // always fails the check.
            if (this.certificateFillinInfo.Count == 0)
            {
                this.ShowError(-2, "Excel文件中的员工都已经添加过了，所以不用导入！");
            }
            return this.Errors.Count == 0;
        }

        /// <summary>
        /// Returns true only if every write succeeds; the first failed Update or Add stops the loop
        /// and records a single save error.
        /// </summary>
        protected override bool SavaData()
        {
            bool flag = true;
            // The same projection as in CheckData is rebuilt from the stored ApplyData, so each
            // entry is matched against the same pending rows it was built from.
            var dataList = ApplyData.AsEnumerable().Select(t =>
            {
                Guid? ID = t.Field<Guid?>("ID");
                Guid? FillinID = t.Field<Guid?>("FillinID");
                Guid? ApplyID = t.Field<Guid?>("ApplyID");
                string CompanyName = t.Field<string>("CompanyName");
                string ImpChargerID = People.GetPeopleNameByUsername(t.Field<string>("ImpChargerID")) + "(" + t.Field<string>("ImpChargerID") + ")";
                string PlanChargerID = People.GetPeopleNameByUsername(t.Field<string>("PlanChargerID")) + "(" + t.Field<string>("PlanChargerID") + ")";
                int AuditState = t.Field<int>("AuditState");
                var Name = t.Field<string>("Name");
                string Username = Regex.Replace(t.Field<string>("Name"), @"(.*\()(.*)(\).*)", "$2");
                string ApplyType = t.Field<int?>("ApplyType") == 0 ? "取证" : "复证";
                string isImplement = t.Field<int?>("isImplement") == 0 ? "未填报" : "已填报";
                string TypeName = t.Field<string>("TypeName");
                string Creator = t.Field<string>("Creator");
                int DeleteSign = t.Field<int>("DeleteSign");
                return new { ID, FillinID, ApplyID, CompanyName, ImpChargerID, PlanChargerID, AuditState, Name, Username, ApplyType, isImplement, TypeName, Creator, DeleteSign };
            }).ToList();

            //重复人员进行更新填报
            var dataUpdate = CertificateUser.Search<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser>(CustomerToken, null, new int?(0), null, new DateTime?(), null, new DateTime?(), new Guid?(ApplyID), null, null, null, null, null, null, null, null, null, null, null);
            // Entries are processed in the order CheckData added them, one pending-row lookup per
            // entry by UserName.
            foreach (var item in certificateFillinInfo)
            {
                //判断是不是填报表是否已填报
                var pendingApplies = dataList.Where(p => p.Username == item.UserName && p.AuditState == 0).ToList();
                // An entry whose employee has no pending row is skipped without error.
                if (pendingApplies.Count > 0)
                {
                    var modelSet = pendingApplies[0];
                    //判断正式表是否填报过,最新的填报表
                    var certificateUsers = dataUpdate.Where(p => p.ID == modelSet.ID).ToList();
                    if (certificateUsers.Count > 0)
                    {
                        //用于添加或修改的model
                        var model = certificateUsers[0];
                        //修改正式表
                        model.FillinID = item.FillinID;
                        // The CertificateUser record with the same ID as the pending row gets the
                        // entry's FillinID, linking it to the fill-in record written next.
                        if (!CertificateUser.Update(CustomerToken, model))
                        {
                            flag = false;
                            break;
                        }
                    }
                    // The choice between add and update mirrors the FillinID set in CheckData: a null or
                    // empty FillinID means the Guid was newly made, so the record is added.
                    if (modelSet.FillinID == null || modelSet.FillinID == Guid.Empty)
                    {
                        if (!CertificateFillin_Info.Add(CustomerToken, item))
                        {
                            flag = false;
                            break;
                        }
                    }
                    else
                    {
                        if (!CertificateFillin_Info.Update(CustomerToken, item))
                        {
                            flag = false;
                            break;
                        }
                    }
                }
            }
            // flag stays true only if no write failed, since every failure sets it false and
            // leaves the loop.
            if (flag)
            {
                return true;
            }
            this.ShowError(-2, "数据保存失败！");
            return false;
        }

    }
}
