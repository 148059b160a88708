namespace TortaVia.Utility.Data
{
    /// <summary>
    /// 数据处理命名空间。
    /// Parts 001 (Moudle, ResourcePropertyContextRelation) and 004 import this namespace but
    /// call no member of it; this empty class only makes the namespace exist.
    /// </summary>
    internal static class DataNamespace
    {
    }
}
