namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model
{
    /// <summary>
    /// 机构的model
    /// </summary>
    public class CompanyModel
    {
        /// <summary>
        /// 公司的ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 公司的名字
        /// </summary>
        public string Name { get; set; }
    }
}
