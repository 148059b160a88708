/*
 * Carries one accepted ApplyImport row: the sheet's username and name.
 */
namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import
{
    public class ApplyModel
    {

        public string Username { get; set; }
        public string Realname { get; set; }
      


    }
}
