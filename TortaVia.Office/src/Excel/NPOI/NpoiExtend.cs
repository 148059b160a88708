/*
 * Adds picture listing to NPOI sheets. The public overload sends HSSF (XLS) and XSSF (XLSX) sheets
 * to format-specific readers. Each reader walks that format's drawing objects and keeps pictures
 * whose cell anchor passes IsInternalOrIntersect against an optional row and column range. For
 * every kept picture it records the anchor bounds, the image bytes, a file extension and a MIME
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NPOI;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.Office.Properties;
namespace TortaVia.Office.Excel.NPOI
{
    public static class NpoiExtend
    {
        public static List<PicturesInfo> GetAllPictureInfos(this ISheet sheet)
        {
            // With every bound null and onlyInternal true, each picture is checked against its own
            // anchor and always passes, so this returns all pictures the readers find.
            return sheet.GetAllPictureInfos(null, null, null, null, true);
        }
        public static List<PicturesInfo> GetAllPictureInfos(this ISheet sheet, int? minRow, int? maxRow, int? minCol, int? maxCol, bool onlyInternal = true)
        {
            // Any other ISheet implementation throws TypeLoadException.
            if (sheet is HSSFSheet)
            {
                return GetAllPictureInfos((HSSFSheet)sheet, minRow, maxRow, minCol, maxCol, onlyInternal);
            }
            else if (sheet is XSSFSheet)
            {
                return GetAllPictureInfos((XSSFSheet)sheet, minRow, maxRow, minCol, maxCol, onlyInternal);
            }
            else
            {
                throw new TypeLoadException(Office.Properties.ResourceString.ExcelNPOIHelperExtendUnknowSubtypeOfISheet);
            }
        }

        #region App.GetAllPictures
        /// <summary>
        /// 获取XLS中的图片
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        private static List<PicturesInfo> GetAllPictureInfos(HSSFSheet sheet, int? minRow, int? maxRow, int? minCol, int? maxCol, bool onlyInternal)
        {
            var result = new List<PicturesInfo>();

            // A sheet with no drawing has no patriarch, which gives an empty list.
            var patriarch = sheet.DrawingPatriarch as HSSFShapeContainer;
            if (patriarch != null)
            {
                IList<HSSFShape> children = patriarch.Children;
                foreach (HSSFShape shape in children)
                {
                    // Only the patriarch's direct children are visited, and a picture is kept only
                    // when it has a client anchor that gives its cell bounds.
                    if (shape is HSSFPicture && shape.Anchor is HSSFClientAnchor)
                    {
                        HSSFPicture picture = (HSSFPicture)shape;
                        HSSFClientAnchor anchor = (HSSFClientAnchor)shape.Anchor;
                        if (IsInternalOrIntersect(minRow, maxRow, minCol, maxCol, anchor.Row1, anchor.Row2, anchor.Col1, anchor.Col2, onlyInternal))
                        {
                            string extension = picture.PictureData.SuggestFileExtension();
                            string mimeType = picture.PictureData.MimeType;//对应图片格式
                            result.Add(new PicturesInfo(anchor.Row1, anchor.Row2, anchor.Col1, anchor.Col2, picture.PictureData.Data, extension, mimeType));
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 获取XLSX中的图片信息
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        private static List<PicturesInfo> GetAllPictureInfos(XSSFSheet sheet, int? minRow, int? maxRow, int? minCol, int? maxCol, bool onlyInternal)
        {
            var result = new List<PicturesInfo>();
            // XLSX pictures live in drawing parts related to the sheet, so each relation that is
            // an XSSFDrawing is searched for picture shapes.
            IList<POIXMLDocumentPart> relations = sheet.GetRelations();
            foreach (POIXMLDocumentPart contextPart in relations)
            {
                if (contextPart is XSSFDrawing)
                {
                    XSSFDrawing picturesTable = (XSSFDrawing)contextPart;
                    List<XSSFShape> shapes = picturesTable.GetShapes();
                    foreach (XSSFShape shape in shapes)
                    {
                        if (shape is XSSFPicture)
                        {
                            XSSFPicture picture = (XSSFPicture)shape;
                            // The anchor is the one stored in the file, so its bounds match
                            // where the picture is placed.
                            IClientAnchor anchor = picture.GetAnchor() as IClientAnchor;
                            if (anchor != null && IsInternalOrIntersect(minRow, maxRow, minCol, maxCol, anchor.Row1, anchor.Row2, anchor.Col1, anchor.Col2, onlyInternal))
                            {
                                string extension = picture.PictureData.SuggestFileExtension();
                                string mimeType = picture.PictureData.MimeType;
                                result.Add(new PicturesInfo(anchor.Row1, anchor.Row2, anchor.Col1, anchor.Col2, picture.PictureData.Data, extension, mimeType));
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        private static bool IsInternalOrIntersect(int? rangeMinRow, int? rangeMaxRow, int? rangeMinCol, int? rangeMaxCol, int pictureMinRow, int pictureMaxRow, int pictureMinCol, int pictureMaxCol, bool onlyInternal)
        {
            // A null range bound takes the picture's own value, which leaves that side
            // unrestricted in both tests below.
            int minRow = rangeMinRow ?? pictureMinRow;
            int maxRow = rangeMaxRow ?? pictureMaxRow;
            int minCol = rangeMinCol ?? pictureMinCol;
            int maxCol = rangeMaxCol ?? pictureMaxCol;
            if (onlyInternal)
            {
                // Containment: the picture must lie fully inside the range on both axes. For
                // example, range rows 0–10 contains picture rows 2–4.
                return minRow <= pictureMinRow && maxRow >= pictureMaxRow && minCol <= pictureMinCol && maxCol >= pictureMaxCol;
            }
            else
            {
                // Two inclusive intervals overlap when the sum of their lengths is at least the
                // distance between their summed ends. For range rows 2–5 and picture rows 4–8, 3 +
                // 4 = 7 >= |7 − 12| = 5, so they overlap. For picture rows 7–9, 3 + 2 = 5 < 9, so
                // they do not. Touching edges count, for example rows 2–5 and 5–6 give 4 >= 4.
                return (Math.Abs(maxRow - minRow) + Math.Abs(pictureMaxRow - pictureMinRow)) >= Math.Abs(maxRow + minRow - pictureMaxRow - pictureMinRow) && (Math.Abs(maxCol - minCol) + Math.Abs(pictureMaxCol - pictureMinCol)) >= Math.Abs(maxCol + minCol - pictureMaxCol - pictureMinCol);
            }
        }
    }
}
