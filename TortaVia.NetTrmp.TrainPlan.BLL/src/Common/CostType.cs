/*
 * Business-layer front for cost types: most calls pass the customer token and filters straight to
 * a data-access object created once, while GetModelByCache and GetUseCostType keep results in the
 * shared in-process cache under keys built from the token and the id or module. GetName reads
 * through GetModelByCache, which reads through GetModel and Search, so all single lookups end in
 * the same dal.Search. The class also carries two helpers with no link to cost types: a
 * reflection-based list-to-DataTable copier, and a parser that reads birthday, age and sex out of
 * a 15- or 18-character identity number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    public static class CostType
    {
        /// <summary>
        /// Created once, the first time the class is used, and shared by every call; the token
        /// passed with each call selects the customer's data.
        /// </summary>
        private static readonly ICostType dal = DataAccess.CreatDalInstace<ICostType>();

        public static bool Exists(string customerToken, Guid TypeID)
        {
            return dal.Exists(customerToken, TypeID);
        }
        public static bool Add(string customerToken, Model.Common.CostType model)
        {
            return dal.Add(customerToken, model);
        }
        public static bool Update(string customerToken, Model.Common.CostType model)
        {
            return dal.Update(customerToken, model);
        }
        public static bool Delete(string customerToken, Guid TypeID)
        {
            return dal.Delete(customerToken, TypeID);
        }
        public static Model.Common.CostType GetModel(string customerToken, Guid TypeID)
        {
            // No del_sign filter is passed here, so only TypeID narrows the search; several
            // matches return the first, none returns null.
            var costType = Search<Model.Common.CostType>(customerToken, TypeID: TypeID);
            return costType.Length > 0 ? costType[0] : null;
        }
        public static Model.Common.CostType GetModelByCache(string customerToken, Guid TypeID)
        {
            // The key holds both the token and the id, so customers never share an entry. Only
            // found models are inserted, so an unknown id is queried again on every call. Add,
            // Update and Delete in this class do not remove this entry.
            string key = $"CostTypeModel-{customerToken}-{TypeID}";

            var model = TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Get(key) as Model.Common.CostType;
            if (model == null)
            {
                model = GetModel(customerToken, TypeID);
                if (model != null)
                    TortaVia.Cache.ICacheExtend.Insert(TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache, key, model);
            }

            return model;
        }
        public static T[] Search<T>(string customerToken, Guid? TypeID = null, int? ProjType = null, string TypeName = null, int? Mulit = null, int? OrderNum = null, string creator = null, DateTime? add_time = null, bool IsSearchupdate_time = false, DateTime? update_time = null, bool IsSearchupdate_person = false, string update_person = null, int? del_sign = null, PageInfo pageInfo = null) where T : Model.Common.CostType, new()
        {
            return dal.Search<T>(customerToken, TypeID, ProjType, TypeName, Mulit, OrderNum, creator, add_time, IsSearchupdate_time, update_time, IsSearchupdate_person, update_person, del_sign, pageInfo);
        }
        public static DataTable GetList(string customerToken, Guid? TypeID = null, int? ProjType = null, string TypeName = null, int? Mulit = null, int? OrderNum = null, string creator = null, DateTime? add_time = null, bool IsSearchupdate_time = false, DateTime? update_time = null, bool IsSearchupdate_person = false, string update_person = null, int? del_sign = null, PageInfo pageInfo = null)
        {
            return dal.GetList(customerToken, TypeID, ProjType, TypeName, OrderNum, Mulit, creator, add_time, IsSearchupdate_time, update_time, IsSearchupdate_person, update_person, del_sign, pageInfo);
        }
        public static Model.Common.CostType[] GetUseCostType(string customerToken, MoudleId ProjType)
        {
            // The module enum is cast to int for the ProjType filter, only rows with del_sign 0
            // are kept, and they are sorted by OrderNum ascending. The array is cached even when
            // empty, so a module with no types is not queried again while the entry lives.
            string key = $"costtypeproj-[{customerToken}]-{ProjType}";
            var list = TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache.Get(key) as Model.Common.CostType[];
            if (list == null)
            {
                list = Search<Model.Common.CostType>(customerToken, ProjType: (int?)ProjType, del_sign: 0).OrderBy(a => a.OrderNum).ToArray();

                ICacheExtend.Insert(TortaVia.NetTrmp.NetTrmpEnvironment.InProcessCache, key, list);
            }

            return list;
        }
        public static string GetName(string customerToken, Guid CostTypeID)
        {
            var model = GetModelByCache(customerToken, CostTypeID);
            if (model == null)
                return string.Empty;
            return model.Name;
        }
        public static bool UpdateOrderNum(string customerToken, IEnumerable<Model.Common.CostType> costtypelist)
        {
            return dal.UpdateOrderNum(customerToken, costtypelist);
        }
        public static DataTable GetListOrderNum(string customerToken, PageInfo pageInfo = null)
        {
            return dal.GetListOrderNum(customerToken, pageInfo);
        }
        /// <summary>
        /// Columns come from the public properties of the first element's runtime type, in
        /// GetProperties order; a null or empty list gives a DataTable with no columns at all.
        /// </summary>
        public static DataTable ListToDt<T>(List<T> entitys)
        {
            //检查实体集合不能为空  
            if (entitys == null || entitys.Count < 1)
            {
                return new DataTable();
            }

            //取出第一个实体的所有Propertie  
            Type entityType = entitys[0].GetType();

            PropertyInfo[] entityProperties = entityType.GetProperties();

            //生成DataTable的structure  
            DataTable dt = new DataTable("dt");
            for (int i = 0; i < entityProperties.Length; i++)
            {
                // Columns are added by name only, so each takes the DataTable default type of
                // string.
                dt.Columns.Add(entityProperties[i].Name);
            }

            //将所有entity添加到DataTable中  
            foreach (object entity in entitys)
            {
                //检查所有的的实体都为同一类型  
                object obj = entity;
                // The runtime type must match exactly: an element of a subclass throws here even
                // though T allows it.
                if (obj.GetType() != entityType)
                {
                    throw new Exception("要转换的集合元素类型不一致");
                }
                object[] entityValues = new object[entityProperties.Length];
                for (int i = 0; i < entityProperties.Length; i++)
                {
                    entityValues[i] = entityProperties[i].GetValue(obj, null);
                }
                dt.Rows.Add(entityValues);
            }
            return dt;
        }


        /// <summary>
        /// Result holder for GetBirthdayAgeSex; Birthday is a year-month-day string built from the
        /// digits, and Age is derived from it.
        /// </summary>
        public class BirthdayAgeSex
        {
            public string Birthday { get; set; }
            public int Age { get; set; }
            public string Sex { get; set; }
        }

        public static BirthdayAgeSex GetBirthdayAgeSex(string identityCard)
        {
            if (string.IsNullOrEmpty(identityCard))
            {
                return null;
            }

            // Any length other than 15 or 18 yields null rather than a partial result.
            if (identityCard.Length != 15 && identityCard.Length != 18)
            {
                return null;
            }

            BirthdayAgeSex birthdayAgeSex = new BirthdayAgeSex();
            string sex = string.Empty;

            if (identityCard.Length == 18)//处理18位的身份证号码从号码中得到生日和性别代码

            {

                // In the 18-character form, characters 6–9 are the year, 10–11 the month and 12–13
                // the day, so digits 19900102 there give "1990-01-02"; the three characters from
                // index 14 drive the sex.
                birthdayAgeSex.Birthday = identityCard.Substring(6, 4) + "-" + identityCard.Substring(10, 2) + "-" + identityCard.Substring(12, 2);

                sex = identityCard.Substring(14, 3);

            }

            if (identityCard.Length == 15)

            {

                // The 15-character form holds a two-digit year that is always placed in the 1900s:
                // digits 850315 at index 6 become "1985-03-15".
                birthdayAgeSex.Birthday = "19" + identityCard.Substring(6, 2) + "-" + identityCard.Substring(8, 2) + "-" + identityCard.Substring(10, 2);

                sex = identityCard.Substring(12, 3);

            }

            birthdayAgeSex.Age = CalculateAge(birthdayAgeSex.Birthday);

            // int.Parse throws on any non-digit in the three-character block. An odd value gives 男
            // and an even one 女. The last character of an 18-character value is never read.
            if (int.Parse(sex) % 2 == 0)

            {

                birthdayAgeSex.Sex = "女";

            }

            else

            {

                birthdayAgeSex.Sex = "男";

            }

            return birthdayAgeSex;
        }

        public static int CalculateAge(string birthDay)
        {
            DateTime birthday;

            // A string that does not parse falls back to the current time, which makes the result
            // 0.
            if (!DateTime.TryParse(birthDay, out birthday))
            {
                birthday = DateTime.Now;
            }

            // 计算年龄  
            DateTime today = DateTime.Now;
            int age = today.Year - birthday.Year;

            // 如果今年的生日还没有到，则需要减去一岁  
            if (today.Month < birthday.Month || (today.Month == birthday.Month && today.Day < birthday.Day))
            {
                age--;
            }
            return age;
        }
    }
}
