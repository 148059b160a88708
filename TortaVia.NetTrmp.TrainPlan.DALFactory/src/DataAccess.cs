/*
 * Maps a data-access interface type to a concrete class in the assembly named by the "DAL" app
 * setting, then creates that class by reflection. The static fields read the setting and load the
 * assembly once, when the class is first used, and every call resolves against that same assembly.
 */
using System;
using System.Reflection;
using System.Configuration;
using TortaVia.Utility.HelperClass;
 


namespace TortaVia.NetTrmp.TrainPlan.DALFactory
{
    public class DataAccess
    {
        private static readonly string DALName = ConfigurationManager.AppSettings["DAL"];

        private static readonly Assembly DALAssembly = Assembly.Load("TortaVia.NetTrmp.TrainPlan." + DALName);

        public static T CreatDalInstace<T>() where T : class
        {
            string[] arrNamespace = typeof(T).FullName.Split('.');
            for (int i = 0; i < arrNamespace.Length; i++)
            {
                string curStr = arrNamespace[i];
                // Example: with DAL set to SQLServerDAL, TortaVia.NetTrmp.TrainPlan.IDAL.IUser
                // maps to TortaVia.NetTrmp.TrainPlan.SQLServerDAL.User.
                if (i == arrNamespace.Length - 1 && curStr[0] == 'I')
                {
                    arrNamespace[i] = curStr.Substring(1);
                }
                else if (curStr == "IDAL")
                {
                    arrNamespace[i] = DALName;
                }
            }
            string typeName = string.Join(".", arrNamespace);
            // The true argument makes the name match ignore case, and a name with no matching type
            // yields null rather than an exception.
            T inst = DALAssembly.CreateInstance(typeName, true) as T;
            // When the mapped name finds no class, the lookup goes to ReflectHelper.LoadType over
            // the same assembly.
            return inst ?? ReflectHelper.LoadType<T>(DALAssembly);
        }
    }
}
