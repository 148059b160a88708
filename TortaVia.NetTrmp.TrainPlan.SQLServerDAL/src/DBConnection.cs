/*
 * Hands out one SqlHelper per customer key and caches it in a thread-safe dictionary so later
 * calls reuse it. The helper is built on first request from that customer's database setting for
 * the module named in moudle. A missing setting throws, and because GetOrAdd stores nothing when
 * its factory throws, the next call for that key tries again.
 */
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Concurrent;
using System.Configuration;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 用于工程数据库的连接
    /// </summary>
    public static class DBConnection
    {
        private static string moudle = "TrainPlan";

        /// <summary>
        /// 客户ID, SQLServerHelper
        /// </summary>
        private static ConcurrentDictionary<string, SqlHelper> dicCustomerSqlHelper = new ConcurrentDictionary<string, SqlHelper>();

        /// <summary>
        /// 取得SQLServerHelper
        /// </summary>
        public static SqlHelper GetSqlHelper(string customerID)
        {
            return dicCustomerSqlHelper.GetOrAdd(customerID, (key) =>
            {
                var connectionSetting = NetTrmpEnvironment.Setting.Connection.Database[key];
                if (connectionSetting == null) throw new ArgumentNullException($"客户【{key}】数据库设定不存在");

                var connectionString = connectionSetting.GetSettingByMoudle(moudle).GetConnectionString();
                return new SqlHelper(connectionString);
            });
        }
    }
}
