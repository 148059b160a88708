using System;

namespace TortaVia.NetTrmp.Audit.Model.Attributes
{
    /// <summary>
    /// 标记支持审核的业务数据类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SupportAuditionAttribute : Attribute
    {
    }
}
