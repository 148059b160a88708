/*
 * Holds one row of tdcom_Moudle: an int key, a module name, a code, a flag and a default page.
 */
namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 模块（表 tdcom_Moudle）
    /// </summary>
    public class Moudle
    {
        public int ID { get; set; }
        public string MoudleName { get; set; }
        public string Code { get; set; }
        public int Flag { get; set; }
        public string DefaultPage { get; set; }
    }
}
