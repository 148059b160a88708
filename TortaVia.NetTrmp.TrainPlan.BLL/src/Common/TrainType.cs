/*
 * Business layer for training types, passing Exists, Add, Update, Delete and Search to one
 * ITrainType data-access object. GetModel takes the first Search match for an id. GetModelByCache
 * stores that object in the in-process cache under a key built from the id alone. Update and
 * Delete here leave the cache as it is, so an object already cached keeps its earlier values.
 * ToDataTable is a general extension that turns any sequence into a DataTable by reflecting over
 * the properties of its first item.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Common
{
    public static class TrainType
    {
        /// <summary>
        /// Created once, on first use of the class, and shared by all calls.
        /// </summary>
        private static readonly ITrainType dal = TrainPlan.DALFactory.DataAccess.CreatDalInstace<ITrainType>();

        /// <summary>
        /// 是否存在 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Exists(string customerToken, Guid ID)
        {
            return dal.Exists(customerToken, ID);
        }

        /// <summary>
        /// 添加 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Add(string customerToken, TrainPlan.Model.Common.TrainTypeInfo model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 修改 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Update(string customerToken, TrainPlan.Model.Common.TrainTypeInfo model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除 培训类型表
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid ID)
        {
            return dal.Delete(customerToken, ID);
        }

        /// <summary>
        /// 获取培训类型表对象
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Common.TrainTypeInfo GetModel(string customerToken, Guid ID)
        {
            // The query is an identity projection of Search by ID. An empty array gives null;
            // otherwise the first element is returned.
            var data = (from f in Search<TrainPlan.Model.Common.TrainTypeInfo>(customerToken, ID) select f).ToArray();
            if (data.Length <= 0)
                return null;
            return data[0];
        }

        /// <summary>
        /// 从缓存中获取培训类型表对象
        /// 该方式获取 与标准的model.Traininfo不同，如果不是需要自己增加的属性，不建议使用缓存查询
        /// </summary>
        /// <returns></returns>
        public static TrainPlan.Model.Common.TrainTypeInfo GetModelByCache(string customerToken, Guid ID)
        {
            string CacheKey = "TrainTypeModel-" + ID;
            // The as cast treats an entry of any other type under this key as a miss.
            object objModel = NetTrmpEnvironment.InProcessCache.Get(CacheKey) as TrainPlan.Model.Common.TrainTypeInfo;
           
            if (objModel == null)
            {
                // On a miss, the object is loaded through GetModel, which runs a full Search by
                // ID.
                objModel = GetModel(customerToken, ID);
                // Only non-null results are cached, so an id with no record goes back to the data
                // layer on every call.
                if (objModel != null)
                    NetTrmpEnvironment.InProcessCache.Insert(CacheKey, objModel);
            }
            return objModel as TrainPlan.Model.Common.TrainTypeInfo;
        }

        /// <summary>
        /// 培训类型表查询
        /// 注释自动生成
        /// </summary>
        /// <returns></returns>
        public static T[] Search<T>(string customerToken,
            Guid? ID = null,
            bool IsSearchTrainType = false, string TrainType = null,
            bool IsSearchRemark = false, string Remark = null,
            bool IsSearchCreator = false, string Creator = null,
            bool IsSearchAddDate = false, DateTime? AddDate = null,
            int? DelSign = null,
            bool IsSearchExtendData = false, string ExtendData = null,
            bool IsSearchYear = false, int? Year = null,
            Guid? ViewFormId = null,
            Guid? EditFormId = null,
            PageInfo pageInfo = null) where T : TrainPlan.Model.Common.TrainTypeInfo, new()
        {
            // Each IsSearchX flag travels with its value to the data layer, in the same order as
            // the data-layer signature.
            return dal.Search<T>(customerToken,
                ID,
                IsSearchTrainType, TrainType,
                IsSearchRemark, Remark,
                IsSearchCreator, Creator,
                IsSearchAddDate, AddDate,
                DelSign,
                IsSearchExtendData, ExtendData,
                IsSearchYear, Year,
                ViewFormId,
                EditFormId,
                pageInfo);
        }

        public delegate object[] CreateRowDelegate<T>(T t);
        /// <summary>
		/// list 转 DataTable
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="varlist"></param>
		/// <param name="fn">一个表的行的数据源，可以用Linq</param>
		/// <returns></returns>
        public static DataTable ToDataTable<T>(this System.Collections.Generic.IEnumerable<T> varlist, CreateRowDelegate<T> fn)
        {
            // Builds the table lazily inside the loop. The schema is created from the first item,
            // and then one row is added per item, in sequence order.
            DataTable tbl = new DataTable();
            // infos stays null until the first item, so an empty sequence returns a table with no
            // columns and no rows.
            PropertyInfo[] infos = null;

            foreach (T t in varlist)
            {
                DataRow row;

                // The schema comes from the runtime type of the first item (GetType, not T), so a
                // null first item throws NullReferenceException. Later items are read with the
                // first item's PropertyInfo objects.
                if (infos == null)
                {
                    // 从第1个对象开始来获取真实类型
                    infos = t.GetType().GetProperties();
                    foreach (var info in infos)
                    {
                        // 修改为属性的类型
                        var tField = info.PropertyType;
                        // 是否Nullable<>类型，如果时获取其内部实际类型
                        if (tField.IsGenericType && tField.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            // DataColumn does not accept Nullable types, so the inner type is
                            // used: an int? property becomes an Int32 column.
                            tField = tField.GetGenericArguments()[0];
                        }
                        // Columns are named after the properties, which is how the row fill below
                        // finds them by info.Name.
                        tbl.Columns.Add(new DataColumn(info.Name, tField));
                    }
                }

                row = tbl.NewRow();
                foreach (var info in infos)
                {
                    // Null property values are stored as DBNull.Value, so a null in an int?
                    // property leaves that field as DBNull in the Int32 column.
                    row[info.Name] = info.GetValue(t, null) == null ? DBNull.Value : info.GetValue(t, null);
                }
                tbl.Rows.Add(row);

            }

            // Column order follows the order in which GetProperties returns the properties.
            return tbl;

        }
    }
}
