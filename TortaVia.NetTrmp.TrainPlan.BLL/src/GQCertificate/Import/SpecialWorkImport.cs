/*
 * Adds new people to a special-operation application from a two-column sheet of 员工号 and 姓名.
 * CheckData looks each person up in the cached people data, checks that the name matches, checks
 * PeopleRange authority, and builds a new applicant record in addStudentList. SavaData then adds
 * each record in order and stops at the first failure, so CheckData must run first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    public class SpecialWorkImport : TraMSImportBase
    {
        /// <summary>
        /// 当前选中的申请ID
        /// </summary>
        public Guid ApplyID { set; get; }
        /// <summary>
        /// TOKEN
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 登录人
        /// </summary>
        public string CurUsername { set; get; }

        public string PeopleRange { set; get; }

        /// <summary>
        /// Filled by CheckData with one new record for each row that passes the blank and existence
        /// checks. The field is public, so callers can read it after the check.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser> addStudentList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser>();
        protected override string[] GetColomns()
        {
            return new string[] { "员工号", "姓名" };

        }

        protected override bool CheckData()
        {
            if (!base.CheckData()) return false;
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            // index starts at 1 and is incremented before use, so it equals the sheet line: the
            // first row gives 2. index - 2 gives the 0-based row position.
            int index = 1;
            foreach (DataRow item in DataInExcel.Rows)
            {
                index++;
                string username = item["员工号"].ToString().Trim();
                string realname = item["姓名"].ToString().Trim();

                // If either cell is blank, the row is reported and skipped.
                if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(realname))
                {
                    ShowError(index - 2, "【员工号】列和【姓名】列不能为空！");

                    continue;
                }

                TortaVia.NetTrmp.Common.Model.People peoplecache =
                    TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(username);

                // An unknown 员工号 is reported and the row is skipped, since the record built below
                // needs the cached person. Name comparison ignores case, and a mismatch is
                // reported without skipping the row.
                if (peoplecache == null)
                {
                    ShowError(index - 2, "第" + index.ToString() + "行【" + username + "】的人员信息不存在！");
                    continue;
                }
                else if (!realname.Equals(peoplecache.Name, StringComparison.OrdinalIgnoreCase))
                {
                    ShowError(index - 2, string.Format("第" + index.ToString() + "行【员工号】和【姓名】不对应，系统中为{0}的编码号对应的姓名为{1}！",
                        username,
                        peoplecache.Name));

                }
                else
                {
                    // A company equal to PeopleRange passes. Otherwise ManagementAuthority
                    // decides, and a refusal is reported but the row is still built below.
                    if (PeopleRange != peoplecache.Company)
                    {
                        bool isRight = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, peoplecache.Company);
                        if (!isRight)
                        {
                            ShowError(index - 2, string.Format("第" + index.ToString() + "行【{0}】未在当前人员的管辖范围，不可导入！", peoplecache.Name));
                        }
                    }

                }

                TortaVia.NetTrmp.Common.Model.People people = TortaVia.NetTrmp.Common.BLL.People.GetModel(username);

                // Each record gets a fresh ID and the current ApplyID. Gender, ID card and degree
                // are copied from the cached person, with DeleteSign 0 and the operator as
                // Creator.
                TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser en =
                    new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser()
                    {
                        ID = Guid.NewGuid(),
                        ApplyId = ApplyID,
                        Username = username,
                        Gender = peoplecache.sex,
                        Realname = realname,
                        IDCard = peoplecache.IDCard,
                        Degree = peoplecache.Degree,
                        Creator = CurUsername,
                        CreateTime = DateTime.Now,
                        DeleteSign = 0
                    };
                addStudentList.Add(en);


            }

            // When no row produced a record, one more sheet-level error is recorded.
            if (addStudentList.Count == 0)
            {
                ShowError(-2, "Excel文件中的员工都已经添加过了，所以不用导入！");
            }
            return Errors.Count == 0;
        }

        /// <summary>
        /// Adds records one at a time and stops at the first Add that returns false. Later records
        /// are not tried, and one save error is reported.
        /// </summary>
        protected override bool SavaData()
        {
            bool ret = true;
            foreach (var item in addStudentList)
            {
                if (!GQCertificateSpecialUser.Add(CustomerToken, item))
                {
                    ret = false;
                    break;
                }
            }
            if (ret)
            {
                return true;
            }
            else
            {
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
