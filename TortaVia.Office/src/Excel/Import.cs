/*
 * Imports an Excel file into DataInExcel. OpenFile opens the file at OpenFilePath, and GetData
 * reads the helper's current sheet with the title flag set. CheckData confirms that the required
 * columns exist, and CloseFile drops the helper.
 */
using TortaVia.Utility.Process;
using TortaVia.Office.Properties;
using System;
using System.Data;
using System.Linq;

namespace TortaVia.Office.Excel {
	/// <summary>
	/// 从 Excel 文件导入数据
	/// </summary>
	public abstract class Import : ImportFromFile {
		protected abstract string[] GetColomns();

		protected IHelper Helper { get; set; }

		protected DataTable DataInExcel { get; set; }

		protected override bool OpenFile() {
			this.Helper = Util.CreatDefaultHelper(ExcelType.USER, this.OpenFilePath);
			return true;
		}

		protected override bool GetData() {
			DataInExcel = this.Helper.GetSheetData(true);
			return true;
		}

		protected override bool CloseFile() {
			this.Helper = null;
			return true;
		}

		protected override bool CheckData() {
			bool result = true;

			string[] colomns = this.GetColomns();
			for (int i = 0; i < colomns.Length; i++) {
				// A missing column does not stop the loop, so one error is added for each missing
				// name and all of them are reported together.
				if (DataInExcel.Columns.Contains(colomns[i]) == false) {
					this.Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = ResourceString.ExcelImportCheckDataNeedColumnWithName + colomns[i], Exception = null });
					result = false;
				}
			}

			return result;
		}
	}
}
