namespace TortaVia.Office.Excel {
	/// <summary>
	/// excel中内嵌图片的信息
	/// </summary>
	public class PicturesInfo {
		/// <summary>
		/// 图片起始的行
		/// </summary>
		public int MinRow { get; set; }

		/// <summary>
		/// 图片结束的行
		/// </summary>
		public int MaxRow { get; set; }

		/// <summary>
		/// 图片起始的列
		/// </summary>
		public int MinCol { get; set; }

		/// <summary>
		/// 图片结束的列
		/// </summary>
		public int MaxCol { get; set; }

		/// <summary>
		/// 图片数据的字节数组
		/// </summary>
		public byte[] PictureData { get; private set; }

		/// <summary>
		/// 建议的图片的扩展名
		/// </summary>
		public string SuggestFileExtension { get; private set; }

		/// <summary>
		/// excel中图片的名称(本字段不稳定)
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// 初始化PicturesInfo类的新实例
		/// </summary>
		/// <param name="minRow">图片起始的行</param>
		/// <param name="maxRow">图片结束的行</param>
		/// <param name="minCol">图片起始的列</param>
		/// <param name="maxCol">图片结束的列</param>
		/// <param name="pictureData">图片数据的字节数组</param>
		/// <param name="suggestFileExtension">建议的图片的扩展名</param>
		/// <param name="fileName">excel中图片的名称(本字段不稳定)</param>
		public PicturesInfo(int minRow, int maxRow, int minCol, int maxCol, byte[] pictureData, string suggestFileExtension, string fileName) {
			// Rows and columns are given as they come from the caller; nothing checks that Min is
			// not greater than Max.
			this.MinRow = minRow;
			this.MaxRow = maxRow;
			this.MinCol = minCol;
			this.MaxCol = maxCol;
			// The array is kept as given, not copied.
			this.PictureData = pictureData;
			this.SuggestFileExtension = suggestFileExtension;
			this.FileName = fileName;
		}
	}
}
