/*
 * Two plain shapes for a person's username and name: pExcelInfo ties its fields to sheet headers
 * through GetReflect, and ToTmCommon copies a sequence of pExcelInfo into PeopleCommon objects.
 */
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import
{
    public class PeopleCommon
    {
        public string Username { get; set; }
        public string Name { get; set; }
    }
    public class pExcelInfo
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username;
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name;
        /// <summary>
        /// 提供与实体属性对应的excel字段列
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetReflect(bool isTag)
        {
            // Maps each field name to its sheet header, for example Username to 用户名.
            Dictionary<string, string> val = new Dictionary<string, string>();

            val.Add("Username", "用户名");
            val.Add("Name", "姓名");


            return val;
        }

        /// <summary>
        /// 将旧数据列表转成公用数据模型
        /// </summary>
        /// <param name="oldlist"></param>
        /// <returns></returns>
        public static List<PeopleCommon> ToTmCommon(IEnumerable<pExcelInfo> oldlist)
        {
            // Builds one new PeopleCommon per input item in the same order; an empty sequence
            // yields an empty list.
            List<PeopleCommon> result = new List<PeopleCommon>();
            foreach (var item in oldlist)
            {
                PeopleCommon peo = new PeopleCommon();
                peo.Username = item.Username;
                peo.Name = item.Name;
                result.Add(peo);
            }
            return result;
        }
    }
}
