/*
 * Parses a cell reference such as "AB12" into column and row parts with zero-based indexes. Parse
 * scans a leading run of uppercase letters as the column, then a run of digits that must reach the
 * end of the string as the row. Each part keeps its own flag, so a result can hold a column
 * without a row.
 */
namespace TortaVia.Office.Excel {
	///<summary>单元格名称类</summary>
	public class CellName {
		///<summary>是否为有效的单元格名称</summary>
		public bool IsCellName { get { return this.HaveColname && this.HaveRowname; } }

		///<summary>单元格名称</summary>
		public string Name { get; set; } = null;

		///<summary>存在列名称</summary>
		public bool HaveColname { get; set; } = false;

		///<summary>列名称</summary>
		public string Colname { get; set; } = null;

		///<summary>列名称的索引</summary>
		public int ColIndex { get; set; } = -1;

		///<summary>存在行名称</summary>
		public bool HaveRowname { get; set; } = false;

		///<summary>行名称</summary>
		public string Rowname { get; set; } = null;

		///<summary>行名称的索引</summary>
		public int RowIndex { get; set; } = -1;

		///<summary>尝试解析单元名称</summary>
		public static CellName Parse(string cellname) {
			int index=0;
			var result = new CellName();
			//列名称由连续的大写字母表示
			for (; index < cellname.Length; index++) {
				char item = cellname[index];
				if ('A' <= item && item <= 'Z') {
					result.HaveColname = true;
					continue;
				} else
					break;
			}
			if (result.HaveColname) {
				// Example: for "AB12" the letter scan stops at index 2, so Colname is "AB" and
				// ColIndex is 27. Lowercase letters end the scan at once, so callers uppercase
				// first.
				result.Colname = cellname.Substring(0, index);
				result.ColIndex = Util.ColNameToIndexFun(result.Colname);

				if (result.ColIndex < 0) {
					result.HaveColname = false;
					result.Colname = null;
					result.ColIndex = -1;
				}
			}

			//开始行名称
			int colend = index;
			for (; index < cellname.Length; index++) {
				char item = cellname[index];
				if ('0' <= item && item <= '9') {
					result.HaveRowname = true;
					continue;
				} else
					break;
			}
			// The digits must run to the end of the string, so "A1x" or "A" has no row, while the
			// column data stays set.
			result.HaveRowname = result.HaveRowname && (index == cellname.Length);
			if (result.HaveRowname) {
				result.Rowname = cellname.Substring(colend);
				// Rows are one-based in the name, so "12" gives 11 and "0" gives -1, which the
				// check below clears.
				result.RowIndex = int.Parse(result.Rowname) - 1;

				if (result.RowIndex < 0) {
					result.HaveRowname = false;
					result.Rowname = null;
					result.RowIndex = -1;
				}
			}

			if (result.IsCellName)
				result.Name = result.Colname + result.Rowname;
			return result;
		}
	}
}
