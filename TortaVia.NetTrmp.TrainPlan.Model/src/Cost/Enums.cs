/*
 * Declares an empty internal class named Enums with no members.
 */
namespace TortaVia.NetTrmp.TrainPlan.Model.Cost
{
    class Enums
    {
    }
}
