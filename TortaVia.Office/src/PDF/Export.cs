/*
 * Exports the DataTable in DataValue to a PDF table. Page size, font sizes, column widths and
 * alignments are overridable settings. OpenFile creates the helper, which opens SaveFilePath;
 * WriteData draws the table, and SaveFile closes the document.
 */
using TortaVia.Utility.Process;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.Office.PDF {
	public abstract class Export : ExportToFile {
		public Export() {
			DataValue = new DataTable();
		}

		protected DataTable DataValue { get; set; }

		protected virtual PageSize Page { get { return PageSize.A4; } }

		protected virtual int ContentSize { get { return 12; } }

		protected virtual int TitleSize { get { return 16; } }

		protected virtual int[] ColumnWidth { get { return null; } }

		protected virtual Align[] AlignType { get { return null; } }

		protected IHelper Helper { get; private set; }

		public virtual HelperType HelperType { get { return HelperType.Default; } }

		protected override bool OpenFile() {
			Helper = CreatHelper();
			return true;
		}

		protected virtual IHelper CreatHelper() {
			return new IText.Helper(this.SaveFilePath, this.Page);
		}

		protected Align[] GetAllCenterAlignArray() {
			List<Align> result = new List<Align>();
			for (int i = 0; i < DataValue.Columns.Count; i++)
				result.Add(Align.CENTER);
			return result.ToArray();
		}

		protected override bool WriteData() {
			Align[] cellAligns = AlignType ?? GetAllCenterAlignArray();
			// The 100 makes the table span the full page width. Header cells are always centered,
			// while body cells use AlignType, or are centered when it is null.
			Helper.WriteDataTable(DataValue, 100, TitleSize, ColumnWidth, ContentSize, GetAllCenterAlignArray(), cellAligns);
			return true;
		}

		protected override bool SaveFile() {
			Helper.SaveDocument(this.SaveFilePath);
			return true;
		}
	}
}
