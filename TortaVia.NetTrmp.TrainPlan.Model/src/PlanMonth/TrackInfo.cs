namespace TortaVia.NetTrmp.TrainPlan.Model.PlanMonth
{
    /// <summary>
    /// db model
    /// </summary>
    public class TrackInfo
    {
        /// <summary>
        /// Holds no fields; constructing it carries no data.
        /// </summary>
        public TrackInfo()
        {

        }
    }
}
