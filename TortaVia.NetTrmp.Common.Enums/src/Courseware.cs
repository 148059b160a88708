/*
 * Maps courseware resource-type codes to display names. A nested enum lists each type with a
 * Description caption, and a static lookup turns a stored int code into the same caption text
 * without reading those attributes.
 */
using System.ComponentModel;

namespace TortaVia.NetTrmp.Common.Enums
{
    public class Courseware
    {

        /// <summary>
        /// Codes run from 1 to 11 with no zero member, so a default-initialized ResourceType
        /// matches no named type.
        /// </summary>
        public enum ResourceType
        {
            [Description("PDF文档")]
            PDF = 1,

            [Description("Flash动画")]
            Flash = 2,

            [Description("Html超文本")]
            Html = 3,

            [Description("Txt文本")]
            Txt = 4,

            [Description("Office文档")]
            Office = 5,

            [Description("视频课件")]
            Video = 6,

            [Description("音频课件")]
            Audio = 7,

            [Description("音频压缩包")]
            CompressedAudio = 8,

            [Description("Flash课件压缩包")]
            CompressedFlash = 9,

            [Description("压缩包课件")]
            CompressedHtml = 10,

            [Description("Scorm1.2课件")]
            Scorm = 11

        }

        /// <summary>
        /// 获取课件类型类型名称
        /// </summary>
        /// <param name="resourceType"></param>
        /// <returns></returns>
        public static string GetResourceTypeName(int resourceType)
        {
            // The cast never throws. An int outside 1 to 11 simply becomes an unnamed enum value
            // that falls through to the default branch.
            var type = (ResourceType)resourceType;
            // Stays empty unless a case matches, so GetResourceTypeName(0) or
            // GetResourceTypeName(12) returns an empty string, never null.
            var name = "";
            // Each case text repeats the member's Description, and editing one without the other
            // makes them disagree. For example, 6 casts to Video and returns 视频课件.
            switch (type)
            {
                case ResourceType.PDF:
                    name = "PDF文档";
                    break;
                case ResourceType.Flash:
                    name = "Flash动画";
                    break;
                case ResourceType.Html:
                    name = "Html超文本";
                    break;
                case ResourceType.Txt:
                    name = "Txt文本";
                    break;
                case ResourceType.Office:
                    name = "Office文档";
                    break;
                case ResourceType.Video:
                    name = "视频课件";
                    break;
                case ResourceType.Audio:
                    name = "音频课件";
                    break;
                case ResourceType.CompressedAudio:
                    name = "音频压缩包";
                    break;
                case ResourceType.CompressedFlash:
                    name = "Flash课件压缩包";
                    break;
                case ResourceType.CompressedHtml:
                    name = "压缩包课件";
                    break;
                case ResourceType.Scorm:
                    name = "Scorm1.2课件";
                    break;
                default:
                    break;
            }

            return name;
        }
    }
}
