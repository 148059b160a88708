/*
 * Hands out one SqlHelper per customer ID, built on first request from that customer's database
 * setting for the module key in moudle, and caches it for the whole process.
 */
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.NetTrmp.Setting.Connection.DataBase;
using System;
using System.Collections.Concurrent;

namespace TortaVia.NetTrmp.CustomerForm.SQLServerDAL
{
    public class ClassInstance
    {
        private static string moudle = "CustomeForm";
        private static ConcurrentDictionary<string, SqlHelper> dicCustomerSqlHelper = new ConcurrentDictionary<string, SqlHelper>();
        public static SqlHelper GetSqlHelper(string customerID)
        {
            // If threads race on a new key, GetOrAdd may run this factory more than once but
            // stores only one SqlHelper. A throw caches nothing, so a later call tries again.
            return dicCustomerSqlHelper.GetOrAdd(customerID, key => {
                TortaVia.NetTrmp.Setting.Connection.DataBase.Setting setting = NetTrmpEnvironment.Setting.Connection.Database[key];
                if (setting == null) throw new ArgumentNullException($"客户【{key}】数据库设定不存在");
                string conStr = setting.GetSettingByMoudle(moudle).GetConnectionString();
               return new SqlHelper(conStr);
            }) ;
         }
    }
}
