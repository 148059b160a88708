/*
 * Writes text and DataTable tables to a PDF/A-3u file with iText, using one font loaded from the
 * bundled font file at a fixed page size. The constructor opens the writer on the target path and
 * builds the document chain. WriteDataTable and WriteString append content in call order, and
 * SaveDocument closes the document.
 */
using iText.Kernel.Font;
using iText.IO.Font;
using System;
using System.Data;
using System.IO;
using System.Linq;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using TortaVia.Resource.Fonts.SourceHanSansSC;
using iText.Pdfa;

namespace TortaVia.Office.PDF.IText {
	public class Helper : IHelper {
		protected virtual PdfFont BaseFont { get; set; }

		protected PdfADocument PdfDocument { get; set; }

		protected Document CurrentDocument { get; set; }

		protected PdfWriter PdfWriter { get; set; }

		public Helper(string filePath, PageSize pageSize) {
			iText.Kernel.Geom.PageSize documentPageSize = null;
			// The _ROTATE cases swap width and height for landscape pages; any other value throws.
			switch (pageSize) {
				case PageSize.A4:
					documentPageSize = iText.Kernel.Geom.PageSize.A4;
					break;
				case PageSize.A3:
					documentPageSize = iText.Kernel.Geom.PageSize.A3;
					break;
				case PageSize.A4_ROTATE:
					documentPageSize = iText.Kernel.Geom.PageSize.A4.Rotate();
					break;
				case PageSize.A3_ROTATE:
					documentPageSize = iText.Kernel.Geom.PageSize.A3.Rotate();
					break;
				default:
					throw new NotSupportedException();
			}
			// IDENTITY_H uses two-byte glyph identifiers, so characters outside a single-byte
			// encoding, such as Chinese text, can be shown.
			BaseFont = PdfFontFactory.CreateFont(FontFiles.Normal, PdfEncodings.IDENTITY_H, false);
			// PDF/A requires an output intent with an ICC color profile, which is read here from
			// the bundled RGB profile file.
			PdfOutputIntent outputIntent = new PdfOutputIntent(null, null, null, null, File.OpenRead(TortaVia.Resource.ICCProfiles.RGB.FilePath.AdobeRGB1998));

			PdfWriter = new PdfWriter(filePath);
			// The writer, the PDF/A document and the layout Document are built in this order
			// because each one wraps the one before it.
			this.PdfDocument = new PdfADocument(PdfWriter, PdfAConformanceLevel.PDF_A_3U, outputIntent);
			CurrentDocument = new Document(PdfDocument, documentPageSize);
		}

		public void SaveDocument(string path) {
			CurrentDocument.Close();
			PdfDocument.Close();
		}

		public void CreatNewPage() {
			CurrentDocument.Add(new AreaBreak(AreaBreakType.NEXT_PAGE));
		}

		protected virtual Cell GetCell(string value, TextAlignment horizontalAlignment, int contentSize, float? width) {
			// Null becomes an empty string, and surrounding whitespace is removed before the text
			// is placed.
			value = value?.Trim() ?? string.Empty;
			Cell cell = new Cell();
			cell.Add(new Paragraph(value).SetFont(this.BaseFont).SetFontSize(contentSize).SetTextAlignment(horizontalAlignment).SetVerticalAlignment(VerticalAlignment.MIDDLE));
			if (width != null)
				cell.SetWidth(width.Value);
			return cell;
		}

		protected TextAlignment TextAlign(Align align) {
			switch (align) {
				case Align.LEFT:
					return TextAlignment.LEFT;
				case Align.CENTER:
					return TextAlignment.CENTER;
				case Align.RIGHT:
					return TextAlignment.RIGHT;
				default:
					throw new NotSupportedException();
			}
		}

		public void WriteDataTable(DataTable table, int tableWidth, int tableTitleFontSize,
			int[] columnWidth, int cellFontSize, Align[] titleRowAligns, Align[] cellAlign) {
			if (string.IsNullOrWhiteSpace(table.TableName) == false) {
				Paragraph tableTitle = new Paragraph(table.TableName.Trim()).SetTextAlignment(TextAlignment.CENTER).SetFont(this.BaseFont).SetFontSize(tableTitleFontSize);
				CurrentDocument.Add(tableTitle);
				CurrentDocument.Add(new Paragraph("  "));
			}

			// This is the width of the current layout area, the page width less margins. Table and
			// column widths are percentages of it: 500 points with tableWidth 100 gives 500, and
			// columnWidth 25 gives 125.
			float pagewidth = CurrentDocument.GetRenderer().GetCurrentArea().GetBBox().GetWidth();
			Table tableWrite = new Table(table.Columns.Count);
			tableWrite.SetWidth(pagewidth * tableWidth / 100);

			// Without header alignments the body alignments are reused. Both arrays need one entry
			// per column, and so does columnWidth if it is given.
			titleRowAligns = titleRowAligns ?? cellAlign;

			//写表头
			for (int cellindex = 0; cellindex < table.Columns.Count; cellindex++) {
				var textalign = this.TextAlign(titleRowAligns[cellindex]);

				float? cellwidth = null;
				if (columnWidth != null)
					cellwidth = (pagewidth) * columnWidth[cellindex] / 100;
				// iText repeats header cells when the table runs onto later pages.
				tableWrite.AddHeaderCell(GetCell(table.Columns[cellindex].ColumnName, textalign, cellFontSize, cellwidth));
			}

			//写内容
			for (int rowindex = 0; rowindex < table.Rows.Count; rowindex++) {
				for (int cellindex = 0; cellindex < table.Columns.Count; cellindex++) {
					// DBNull prints as an empty string. Cells fill each row left to right and wrap
					// after Columns.Count cells.
					var value = table.Rows[rowindex][cellindex].ToString();
					var textalign = this.TextAlign(cellAlign[cellindex]);

					float? cellwidth = null;
					if (columnWidth != null)
						cellwidth = (pagewidth) * columnWidth[cellindex] / 100;
					tableWrite.AddCell(GetCell(value, textalign, cellFontSize, cellwidth));
				}
			}
			CurrentDocument.Add(tableWrite);
		}

		public void WriteString(string value, Align align, int size) {
			CurrentDocument.Add(new Paragraph(value).SetFont(this.BaseFont).SetFontSize(size).SetTextAlignment(this.TextAlign(align)));
		}
	}
}
