/*
 * Fills a Word template with Aspose.Words mail merge. OpenTempelte must run first because it sets
 * the shared document, then WriteTable and Executefield merge data into it, and SaveDoc writes the
 * result.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// Word 模板导出：打开模板，按区域写入表格、按域名写入值，另存为文件。
    /// </summary>
    public class AsposeWordHelper
    {
        /// <summary>
        /// Null until OpenTempelte runs, and each other method uses it.
        /// </summary>
        private Aspose.Words.Document doc;

        /// <summary>
        /// 打开模板文件
        /// </summary>
        public void OpenTempelte(string templetePath)
        {
            doc = new Aspose.Words.Document(templetePath);
        }

        /// <summary>
        /// 以表名（TableName）对应的区域写入表格，每行数据一行
        /// </summary>
        public void WriteTable(DataTable table)
        {
            // The table's TableName must match a region name in the template.
            doc.MailMerge.ExecuteWithRegions(table);
        }

        /// <summary>
        /// 按位置对应的域名与值合并
        /// </summary>
        public void Executefield(string[] fieldNames, object[] fieldValues)
        {
            // Names and values pair by index, so fieldNames[i] receives fieldValues[i].
            doc.MailMerge.Execute(fieldNames, fieldValues);
        }

        /// <summary>
        /// 保存文档
        /// </summary>
        public void SaveDoc(string savePath)
        {
            doc.Save(savePath);
        }
    }
}
