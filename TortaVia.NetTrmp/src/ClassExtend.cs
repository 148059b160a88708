// ReSharper disable once CheckNamespace
namespace TortaVia.NetTrmp
{
    /// <summary>
    /// 类对象扩展类
    /// </summary>
    public static class ClassExtend
    {

        /// <summary>
        /// 反射取值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public static object GetPropertyValue(this object obj, string property)
        {
            // A null receiver yields null instead of throwing, so this can be chained on values
            // that may be missing.
            if (obj == null) return null;
            var p = obj.GetType().GetProperty(property);
            // Only public instance properties are found by name; a missing property also yields
            // null, so null cannot tell absence from a null value.
            return p != null ? p.GetValue(obj, null) : null;
        }


    }

}
