/*
 * Exports the DataTable in TableValue to an Excel workbook through an IHelper. OpenFile creates
 * Helper from the file type and template path. WriteData fills sheets from cell A1, and SaveFile
 * writes the workbook to SaveFilePath. Both of these need the Helper that OpenFile creates.
 */
using TortaVia.Utility.Process;
using System;
using System.Data;
using System.Linq;

namespace TortaVia.Office.Excel {
	/// <summary>
	/// 将DataTable数据导出到Excel
	/// </summary>
	public abstract class Export : ExportToFile {
		public Export() {
			TableValue = new DataTable();
		}

		private const int SplitRowCount = 65000;

		public virtual bool RawData { get { return false; } }

		protected IHelper Helper { get; private set; }
		protected DataTable TableValue { get; set; }

		/// <summary>
		/// 获取当前文件的类型
		/// </summary>
		public virtual ExcelType ExcelType {
			// A non-blank template path wins over the extension. Otherwise only ".xlsx", in any
			// case, gives XLSX, and any other or missing extension gives XLS.
			get {
				if (string.IsNullOrWhiteSpace(this.TempleteFilePath) == false)
					return ExcelType.USER;
				else {
					string extension = System.IO.Path.GetExtension(this.SaveFilePath);
					if (extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase)) {
						return ExcelType.XLSX;
					}
					return ExcelType.XLS;
				}
			}
		}
		public virtual HelperType HelperType { get { return HelperType.Default; } }

		protected override bool OpenFile() {
			this.Helper = Util.CreatDefaultHelper(this.ExcelType, this.TempleteFilePath, this.HelperType);
			return true;
		}

		protected override bool WriteData() {
			// Tables above 65000 rows are cut into chunks of 65000, one sheet each. For example,
			// 130001 rows give i = 0, 1, 2, and the last sheet holds one row. The first chunk goes
			// to the sheet the helper starts on. Each later chunk creates a new sheet first, and
			// that sheet is then named "Sheet2" or "Name 2".
			if (TableValue.Rows.Count > Export.SplitRowCount) {
				var allRows = TableValue.AsEnumerable();
				for (int i = 0; i * Export.SplitRowCount < TableValue.Rows.Count; i++) {
					var dt = allRows.Skip(i * Export.SplitRowCount).Take(Export.SplitRowCount).CopyToDataTable();

					if (i > 0)
						Helper.CreatSheet(null);
					Helper.WriteData(dt, "A1", true, RawData);

					if (string.IsNullOrWhiteSpace(TableValue.TableName)) Helper.ChangeSheetName("Sheet" + (i + 1));
					else Helper.ChangeSheetName(TableValue.TableName.Trim() + " " + (i + 1));
				}
				return true;
			} else {
				Helper.WriteData(TableValue, "A1", true, RawData);
				if (!string.IsNullOrWhiteSpace(TableValue.TableName)) Helper.ChangeSheetName(TableValue.TableName.Trim());
				return true;
			}
		}

		protected override bool SaveFile() {
			Helper.SaveExcel(this.SaveFilePath);
			return true;
		}
	}
}
