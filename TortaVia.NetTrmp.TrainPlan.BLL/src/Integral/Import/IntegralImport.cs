/*
 * Imports training points from a spreadsheet as per-person entries. CheckData validates every row
 * and reports problems through ShowError. Each row that raises no new error becomes an
 * IntegralPeople in addStudentList, and the check succeeds only when no row failed. SavaData then
 * adds the collected entries, so it relies on CheckData having run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Integral;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using IntegralCategoryModel = TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Integral.Import
{
    public class IntegralImport : TraMSImportBase
    {
        public string CustomerToken { get; set; }
        public string CurUsername { get; set; }
        public string PeopleRange { get; set; }
        /// <summary>
        /// Filled by CheckData and read by SavaData; nothing here clears it.
        /// </summary>
        public List<IntegralPeople> addStudentList = new List<IntegralPeople>();
        // 表头
        protected override string[] GetColomns()
        {
            return new string[] { "用户编码", "姓名", "月份", "积分类型", "得分", "备注" };
        }

        protected override bool CheckData()
        {
            if (!base.CheckData()) return false;

            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }


            // i is raised before each row, so the first data row is reported as row 2 (after the
            // header) while ShowError gets i - 2, here 0.
            int i = 1;
            foreach (DataRow dr in DataInExcel.Rows)
            {
                i++;
                // Comparing against this count after all checks lets every problem in the row be
                // reported before the row is skipped.
                int errorCount = Errors.Count;

                string userCode = dr["用户编码"].ToString().Trim();
                string realName = dr["姓名"].ToString().Trim();
                string paramYear = dr["年份"].ToString().Trim();
                // A trailing 月 is stripped, so "3月" and "3" both give 3.
                string paramMonth = dr["月份"].ToString().Trim().TrimEnd('月');
                // The category text is taken after the first full-width closing parenthesis; a
                // value without one is treated as empty and reported as a row error.
                string paramIntegralType = dr["积分类型"].ToString().Trim().Split('）').ElementAtOrDefault(1) ?? string.Empty;
                string paramScore = dr["得分"].ToString().Trim();
                string paramRemark = dr["备注"].ToString().Trim();
                TortaVia.NetTrmp.Common.Model.People people = new TortaVia.NetTrmp.Common.Model.People();

                // 基础数据验证
                if (string.IsNullOrWhiteSpace(userCode)|| string.IsNullOrWhiteSpace(realName))
                {
                    ShowError(i - 2, "【用户编码】列和【姓名】列不能为空！");
                }
                else
                {
                    people = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(userCode);
                    if (people == null)
                    {
                        ShowError(i - 2, "第"+ i +"行【" + userCode + "】的人员信息不存在！");
                    }
                    else if (!string.Equals(realName, people.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        ShowError(i - 2, "第" + i + $"行【用户编码】和【姓名】不对应，系统中为{userCode}的编码号对应的姓名为{people.Name}！");
                    }
                    else
                    {
                        // When PeopleRange differs from the person's company, ManagementAuthority
                        // must allow the pairing; otherwise no authority check runs.
                        if (PeopleRange != people.Company)
                        {
                            bool range = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, people.Company);
                            if (!range)
                            {
                                ShowError(i - 2, "第" + i + $"行【{people.Name}】未在当前人员的管辖范围，不可导入！");
                            }
                        }
                    }
                }

                // An empty year raises both this error and the not-a-number one below; month and
                // score behave the same way. The year has no range check.
                if (string.IsNullOrEmpty(paramYear)) 
                { 
                    ShowError(i - 2, "【年份】列不能为空！"); 
                }

                if (!int.TryParse(paramYear, out int selectScoreYear))
                { 
                    ShowError(i - 2, "【年份】列请输入数字年份！"); 
                }

                if (string.IsNullOrEmpty(paramMonth)) 
                { 
                    ShowError(i - 2, "【月份】列不能为空！"); 
                }

                if (!int.TryParse(paramMonth, out int selectScoreMonth) || selectScoreMonth < 1 || selectScoreMonth > 12)
                {
                    ShowError(i - 2, "【月份】列请输入1-12的数字月份！");
                }

                IntegralCategoryModel categoryModel = new IntegralCategoryModel();
                if (string.IsNullOrEmpty(paramIntegralType))
                {
                    ShowError(i - 2, "【积分类型】列不能为空！");
                }
                else
                {
                    // The category is matched by name and the first hit is used. A parent-level
                    // category is rejected because each entry stores both a parent and a child ID.
                    categoryModel = IntegralCategory.Search<IntegralCategoryModel>(CustomerToken, null, null, paramIntegralType, null, null)?.FirstOrDefault();

                    if (categoryModel == null)
                    {
                        ShowError(i - 2, "【积分类型】类型未定义不存在！");
                    }
                    else if (categoryModel.ParentId == null)
                    {
                        ShowError(i - 2, "【积分类型】请填写二级积分类型！");
                    }

                }

                if (string.IsNullOrEmpty(paramScore)) 
                { 
                    ShowError(i - 2, "【得分】列不能为空！"); 
                }

                if (!decimal.TryParse(paramScore, out decimal selectScore))
                {
                    ShowError(i - 2, "【得分】列请输入数字！");
                }

                // Past this point every check passed, so people and categoryModel hold looked-up
                // records and ParentId is non-null.
                if (Errors.Count > errorCount) continue;

                IntegralPeople addStudent = new IntegralPeople()
                {
                    ID = Guid.NewGuid(),
                    UserName = userCode,
                    RealName = realName,
                    CompanyId = people.Company,
                    FirstCategoryId = (int)categoryModel.ParentId,
                    SecondCategoryId = categoryModel.ID,
                    ScoreYear = Convert.ToInt32(paramYear),
                    ScoreMonth = Convert.ToInt32(paramMonth),
                    Score = Convert.ToDecimal(paramScore),
                    Creator = CurUsername,
                    CreateTime = DateTime.Now,
                    State = 0,
                    Remark = paramRemark
                };
                addStudentList.Add(addStudent);

            }

            return Errors.Count == 0;
        }

        protected override bool SavaData()
        {
            bool result = true;
            foreach(IntegralPeople people in addStudentList)
            {
                // The && stops calling Integral.Add after the first failure: earlier entries stay
                // saved, later ones are not attempted, and one general error is shown.
                result = result && Integral.Add(CustomerToken, people);
            }
            if (result) return true;
            ShowError(-2,"数据保存失败！");
            return false;
        }
    }

}
