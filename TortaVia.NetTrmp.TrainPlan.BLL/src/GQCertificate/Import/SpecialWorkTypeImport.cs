/*
 * Imports special-operation works and their item rows for one Year. Consecutive sheet rows with
 * the same 特种作业名称 are grouped under one new CerticateSpecialWork. Each row carrying any project,
 * type or remark text becomes a CerficateSpecialWorkType linked to the current work's ID. SavaData
 * adds all works first and then the items, so each item's parent is written before it.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    public class SpecialWorkTypeImport : TraMSImportBase
    {

        /// <summary>
        /// 年度
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 状态登录编码
        /// </summary>
        public string CustomerToken { get; set; }


        /// <summary>
        /// 当前操作人编号
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Holds the new works built by CheckData, in sheet order.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork> specialWorks = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork>();

        /// <summary>
        /// Holds the new items built by CheckData. Each item's OperationID points at a work in
        /// specialWorks.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType> specialTypes = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType>();


        protected override string[] GetColomns()
        {
            return new string[] { "特种作业名称", "项目名称", "类型", "备注" };
        }

        protected override bool CheckData()
        {
            if (!base.CheckData())
                return false;
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // New works are numbered after the existing non-deleted works for Year. For example,
            // with 3 existing works, the first new work gets OrderNum 4.
            int index = CerticateSpecialWork.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork>(customerToken: CustomerToken, Year: Year, DeleteSign: 0).Count();
            // Name and ID carry the current work from row to row. Name starts empty, so a blank
            // 特种作业名称 on the first row creates no work and leaves ID as Guid.Empty for that row's
            // item.
            string Name = "";
            Guid ID = Guid.Empty;
            for (int i = 0; i < DataInExcel.Rows.Count; i++)
            {
                #region 数据接收

                string Category = DataInExcel.Rows[i]["项目名称"].ToString().Trim();
                string Catego = DataInExcel.Rows[i]["类型"].ToString().Trim();
                string Remark = DataInExcel.Rows[i]["备注"].ToString().Trim();
                string OperateName = DataInExcel.Rows[i]["特种作业名称"].ToString().Trim();
                if (string.IsNullOrWhiteSpace(OperateName))
                {
                    ShowError(0, string.Format("第{0}行【特种作业名称】列不能为空！", i + 2));
                }

                #endregion 数据接收
                // A new work starts only when the name differs from the previous row's name. So
                // rows A, A, B, A create three works: A, B and a second A.
                if (OperateName != Name)
                {
                    TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork newModel = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork();
                    newModel.ID = Guid.NewGuid();
                    newModel.Name = OperateName;
                    newModel.Year = Year;
                    newModel.Creator = UserName;
                    newModel.CreateTime = DateTime.Now;
                    newModel.DeleteSign = 0;
                    newModel.OrderNum = index + 1;
                    //添加列表
                    specialWorks.Add(newModel);
                    index++;
                    Name = OperateName;
                    ID = newModel.ID;
                }
                // An item is made unless 项目名称, 类型 and 备注 are all blank.
                if (!(string.IsNullOrWhiteSpace(Category) && string.IsNullOrWhiteSpace(Catego)) || !string.IsNullOrWhiteSpace(Remark))
                {
                    TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType specialType = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType();
                    specialType.ID = Guid.NewGuid();
                    specialType.OperationID = ID;
                    specialType.Name = Category;
                    // The item's OrderNum is its 1-based row position across the whole sheet, not
                    // its position within its work.
                    specialType.OrderNum = i + 1;
                    specialType.Remark = Remark;
                    specialType.Category = Catego;
                    //添加列表
                    specialTypes.Add(specialType);
                }
            }
            return Errors.Count == 0;
        }



        /// <summary>
        /// Adds every work, and once one Add fails, &amp;&amp; skips the remaining Adds. Items are
        /// written only if all works succeeded, and that loop stops at the first failed item.
        /// </summary>
        protected override bool SavaData()
        {
            bool ret = true;
            bool worksSaved = true;
            foreach (var item in specialWorks)
            {
                worksSaved = worksSaved && CerticateSpecialWork.Add(CustomerToken, item);
            }
            if (worksSaved)
            {
                foreach (var item in specialTypes)
                {
                    if (!CerficateSpecialWorkType.Add(CustomerToken, item))
                    {
                        ret = false;
                        break;
                    }
                }
            }
            if (worksSaved & ret)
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
