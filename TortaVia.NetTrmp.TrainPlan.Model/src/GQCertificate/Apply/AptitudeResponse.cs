/*
 * Plain data holder pairing a user name, name and company with three integer counts and an
 * optional flag; nothing here computes or checks the counts.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply
{
    public class AptitudeResponse
    {

        public string Username { get; set; }

        public string Name { get; set; }


        public string Company { get; set; }
        public int OverdueCount { get; set; }
        public int RequestCount { get; set; }
        public int AcquiredCount { get; set; }

        ///// <summary>
        ///// 假如过期或者近期过期状态为 true
        ///// 反之为 false
        ///// </summary>
        public bool? AttainState { get; set; }
    }
}
