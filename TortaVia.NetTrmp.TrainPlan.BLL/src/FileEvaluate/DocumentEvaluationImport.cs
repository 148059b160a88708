/*
 * Reads an uploaded sheet of file evaluations, checks every row and turns each one into a
 * FileEvaluate model, then saves those models through FileEvaluate.Add. CheckData does all the
 * validation and also fills the private list. SavaData writes only what is in that list, so
 * CheckData must run first on the same instance. Problems are not returned row by row: each check
 * records an error through ShowError, and a step fails only when that error list is non-empty or a
 * save fails.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import;
using TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.FileEvaluate
{
    /// <summary>
    /// 文档评价导入
    /// </summary>
    public class DocumentEvaluationImport : TraMSImportBase
    {
        /// <summary>
        /// One model per sheet row, added even when that row raised errors. Year, UserName and the
        /// parsing results are copied in at CheckData time, so Year and UserName must be set before
        /// then.
        /// </summary>
        private List<TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate> list = new List<Model.FileEvaluate.FileEvaluate>();

        public int Year { get; set; }

        public string CustomerToken { get; set; }

        public string UserName { get; set; }
        /// <summary>
        /// CheckData reads each cell by these exact header texts, so renaming a column here means
        /// renaming it in CheckData as well.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[] { "文件名称", "文件类型", "评价", "评价费用", "评价人", "领款人" };
        }

        protected override bool CheckData()
        {
            if (!base.CheckData())
                return false;

            // An empty sheet is reported under -2, which is not tied to any row, and the method
            // stops before the loop.
            if (this.DataInExcel.Rows.Count <= 0)
            {
                this.ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            for (int i = 0; i < DataInExcel.Rows.Count; i++)
            {
                var fileName = DataInExcel.Rows[i]["文件名称"].ToString().Trim();
                var fileType = DataInExcel.Rows[i]["文件类型"].ToString().Trim();
                var evaluate = DataInExcel.Rows[i]["评价"].ToString().Trim();
                var cost = DataInExcel.Rows[i]["评价费用"].ToString().Trim();
                var evaluator = DataInExcel.Rows[i]["评价人"].ToString().Trim();
                var payee = DataInExcel.Rows[i]["领款人"].ToString().Trim();

                // The helpers' return values are ignored. A row with blank or unknown values still
                // becomes a model, and the method's result is decided only by Errors.Count at the
                // end.
                this.IsNullResult(fileName, i, "文件名称");
                this.IsNullResult(fileType, i, "文件类型");
                this.IsNullResult(evaluate, i, "评价");
                this.IsNullResult(cost, i, "评价费用");
                this.IsNullResult(evaluator, i, "评价人");
                this.IsNullResult(payee, i, "领款人");

                this.IsUserResult(payee, i);
                this.IsUserResult(evaluator, i);

                var model = new TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate();
                model.Id = Guid.NewGuid();
                model.Name = fileName;
                // Only these three texts are mapped to 1, 2 and 3. Any other text, for example
                // "图片", leaves FileType at the model's default value without raising an error.
                switch (fileType)
                {
                    case "文档":
                        model.FileType = 1;
                        break;
                    case "视频":
                        model.FileType = 2;
                        break;
                    case "课件":
                        model.FileType = 3;
                        break;
                }
                model.Evaluate = evaluate;
                model.Evaluator = evaluator;
                model.Payee = payee;
                decimal costValue;
                // A blank cost has already been reported by IsNullResult, so only non-blank text
                // that fails to parse, such as "12元", adds a format error. In both cases Cost
                // keeps its default value.
                if (decimal.TryParse(cost, out costValue))
                    model.Cost = costValue;
                else if (!string.IsNullOrWhiteSpace(cost))
                    this.ShowError(i, string.Format("第{0}行【{1}】列格式不正确！", i + 2, "评价费用"));
                model.Creator = this.UserName;
                model.AddTime = DateTime.Now;
                model.Year = Year;

                this.list.Add(model);
            }

            // The result is true only when no error was recorded, whether by the base check or by
            // any row.
            return this.Errors.Count == 0;
        }

        /// <summary>
        /// 判断某个列的值是否为空
        /// </summary>
        /// <param name="val">值</param>
        /// <param name="line">行</param>
        /// <param name="lineName">列名</param>
        /// <returns>true/false</returns>
        private bool IsNullResult(string val, int line, string lineName)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                // The reported row number is line + 2, so index 0 is shown as row 2.
                this.ShowError(line, string.Format("第{0}行【{1}】列不能为空！", line + 2,lineName));
            }
            return string.IsNullOrWhiteSpace(val);
        }

        /// <summary>
        /// 用户存在验证
        /// </summary>
        /// <param name="val">用户名</param>
        /// <param name="line">行</param>
        private bool IsUserResult(string val, int line)
        {
            // A user who is not found by People.Exists adds one error per column. If the evaluator
            // and payee are the same unknown name, the same row gets two errors.
            var result = People.Exists(val);
            if (!result)
            {
                this.ShowError(line, string.Format("第{0}行,用户名【{1}】不在系统中！", line + 2, val));
                return false;
            }

            return true;
        }

        protected override bool SavaData()
        {
            bool flag = true;
            // Rows are added one at a time. On the first failed Add the loop stops, and rows
            // already written stay written because nothing here removes them.
            foreach (var item in list)
            {
                if (!FileEvaluate.Add(CustomerToken, item))
                {
                    flag = false;
                    break;
                }
            }

            if (flag)
                return true;

            this.ShowError(-2, "数据保存失败！");
            return false;
        }
    }
}
