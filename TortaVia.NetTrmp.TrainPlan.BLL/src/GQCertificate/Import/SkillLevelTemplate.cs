/*
 * Builds the blank sheet for the skill-level result import: an empty DataTable with the same
 * eleven column headers, in the same order, that SkillLevelImport reads.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// 技工等级
    /// </summary>
    public class SkillLevelTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] Colums = new string[] { "工号", "姓名", "合格/不合格/未上课", "证书名称", "申请等级", "取复证日期", "证书编号", "发证单位", "学分","学分性质", "年份" };
            this.TableValue = new DataTable();//创建列
            foreach (string colum in Colums)
            {
                this.TableValue.Columns.Add(colum);
            }
            return true;
        }
    }
}
