namespace TortaVia.NetTrmp.Audit.Model
{
    /// <summary>
    /// 旧版审核对象（仅作旧接口的返回类型）
    /// </summary>
    public class AuditBase_Old
    {
    }
}
