/*
 * Holds a field name and its title as two strings.
 */
namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    public class Rules
    {
        public string field { get; set; }
        public string title { get; set; }
    }
}
