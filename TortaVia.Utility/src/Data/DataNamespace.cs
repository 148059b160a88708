namespace TortaVia.Utility.Data
{
    /// <summary>
    /// 数据处理命名空间。
    /// TortaVia.NetTrmp.Common.SQLServerDAL (Moudle, ResourcePropertyContextRelation) and TortaVia.NetTrmp.TrainPlan.SQLServerDAL import this namespace but
    /// call no member of it; this empty class only makes the namespace exist.
    /// </summary>
    internal static class DataNamespace
    {
    }
}
