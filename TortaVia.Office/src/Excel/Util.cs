/*
 * Converts between Excel cell names and zero-based indexes and builds NPOI-based helpers. Names
 * are trimmed and uppercased before they go through CellName.Parse. Column letters map to numbers
 * as bijective base 26, where A is 1 and Z is 26 with no zero digit, and the result is shifted
 * down by one.
 */
using TortaVia.Office.Properties;
using System;
using System.Data;

namespace TortaVia.Office.Excel {
	public static class Util {
		public static IHelper CreatDefaultHelper(ExcelType excelType, string openFilePath) {
			return CreatDefaultHelper(excelType, openFilePath, HelperType.Default);
		}

		internal static IHelper CreatDefaultHelper(ExcelType excelType, string openFilePath, HelperType helperType) {
			// XLS and XLSX build the helper from the type alone, while USER builds it from
			// openFilePath.
			switch (excelType) {
				case ExcelType.XLS:
				case ExcelType.XLSX:
					return new NPOI.Helper(excelType);
				case ExcelType.USER:
					return new NPOI.Helper(openFilePath);
				default:
					throw new System.NotSupportedException(ResourceString.ExcelUtilUnknownExcelType);
			}
		}

		public static DataTable GetFirstSheetData(string filepath) {
			return CreatDefaultHelper(ExcelType.USER, filepath).GetSheetData(true);
		}

		public static void CellNameToIndex(string cellName, out int rowindex, out int colindex) {
			if (string.IsNullOrWhiteSpace(cellName))
				throw new ArgumentNullException("cellName");

			// Example: " b3 " becomes "B3", which gives rowindex 2 and colindex 1.
			cellName = cellName.Trim().ToUpper();

			var result = CellName.Parse(cellName);
			if (result.IsCellName == false)
				throw new System.ArgumentException(ResourceString.ExcelUtilIllegalCellName);

			rowindex = result.RowIndex;
			colindex = result.ColIndex;
		}

		/// <summary>
		/// 获取单元格名称
		/// </summary>
		/// <remarks>
		/// 单元格名称由列名（A）和行名（1）组成。
		/// </remarks>
		/// <param name="rowindex">行的索引,从0开始</param>
		/// <param name="colindex">列的索引,从0开始</param>
		/// <returns>单元名称，形如A1</returns>
		[Obsolete("使用CellIndexToName替代",true)]
		public static string CellNameToIndex(int rowindex, int colindex) {
			// This overload is marked obsolete as an error, so any call to it fails to compile.
			return CellIndexToName(rowindex, colindex);
		}

		/// <summary>
		/// 获取单元格名称
		/// </summary>
		/// <remarks>
		/// 单元格名称由列名（A）和行名（1）组成。
		/// </remarks>
		/// <param name="rowindex">行的索引,从0开始</param>
		/// <param name="colindex">列的索引,从0开始</param>
		/// <returns>单元名称，形如A1</returns>
		public static string CellIndexToName(int rowindex, int colindex) {
			if (rowindex < 0) throw new ArgumentOutOfRangeException("rowindex");
			if (colindex < 0) throw new ArgumentOutOfRangeException("colindex");
			return Util.ColIndexToName(colindex) + (rowindex + 1);
		}

		public static int ColNameToIndex(string colName) {
			if ((string.IsNullOrWhiteSpace(colName)) == false) {
				colName = colName.Trim().ToUpper();

				var result = CellName.Parse(colName);
				// Only the column part is checked, so "AB12" also returns 27.
				if (result.HaveColname == false)
					throw new ArgumentException(ResourceString.ExcelUtilIllegalColumnName);

				return result.ColIndex;
			} else
				throw new ArgumentNullException("colName");
		}

		public static int ColNameToIndexFun(string ColName) {
			int result = 0;
			for (int i = 0; i < ColName.Length; i++) {
				// Subtracting 65 maps 'A' to 0, so each letter adds 1 to 26. For "AA" the first
				// step gives 1, then 1*26 + 1 = 27, which is returned as 26.
				result = result * 26 + (ColName[i] - 65) + 1;
			}
			return result - 1;
		}

		public static string ColIndexToName(int index) {
			if (index < 0) throw new ArgumentOutOfRangeException("index");
			return ColIndexToNameFun(index);
		}

		private static string ColIndexToNameFun(int index) {
			index = index + 1;
			string result = "";
			int remainder = 0;
			while (index != 0) {
				remainder = index % 26;
				char letter = ' ';
				// A remainder of 0 means the digit is Z, so one is borrowed from the quotient.
				// Example: 26 becomes 27; remainder 1 gives 'A', then the quotient 1 gives 'A', so
				// the result is "AA".
				if (remainder == 0) { letter = 'Z'; index = (index / 26) - 1; } else { letter = (char)((remainder - 1) + 65); index = index / 26; }
				result = letter.ToString() + result;
			}
			return result;
		}
	}
}
