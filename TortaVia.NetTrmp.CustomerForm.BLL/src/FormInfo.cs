/*
 * Static lookup of custom forms through one shared SQL Server data-access instance.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.IDAL;

namespace TortaVia.NetTrmp.CustomerForm.BLL
{
    using Model = TortaVia.NetTrmp.CustomerForm.Model.FormInfo;

    /// <summary>
    /// 自定义表单（主库 CustomerForm_FormInfo）
    /// </summary>
    public static class FormInfo
    {
        private static readonly IFormInfo dal = new SQLServerDAL.FormInfo();

        /// <summary>
        /// 取一张未删除的表单；不存在时为 null。
        /// </summary>
        public static Model GetModel(Guid formId)
        {
            // Searches by form id alone, all other filters null; no match gives null.
            return dal.Search<Model>(formId, null, null, null, null, null, null).FirstOrDefault();
        }
    }
}
