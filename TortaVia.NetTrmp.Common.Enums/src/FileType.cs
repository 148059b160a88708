/*
 * File kind codes from 0 to 5, where zero is the xxx member and the default value.
 */
namespace TortaVia.NetTrmp.Common.Enums
{
    public enum FileType
    {
        xxx=0,
        Word = 1,
        PPT = 2,
        Excel = 3,
        Flash = 4,
        Video = 5
    }

}
