using System.Data;

namespace TortaVia.Office.Excel {
	/// <summary>
	/// IHelper接口的扩展方法
	/// </summary>
	public static class IHelperExtend {
		/// <summary>
		/// 获取当前Excel文件的数据
		/// </summary>
		/// <param name="helper"></param>
		/// <param name="havetitle">指示当前表格是否含有标题</param>
		/// <returns></returns>
		public static DataSet GetBookData(this IHelper helper, bool havetitle = true) {
			// Adds one table per sheet in sheet order. This leaves the helper on the last sheet.
			var ds = new DataSet();
			var sheetsize = helper.SheetNum;
			for (int i = 0; i < sheetsize; i++) {
				helper.ChangeSheet(i);
				ds.Tables.Add(helper.GetSheetData(havetitle));
			}
			return ds;
		}
	}
}
