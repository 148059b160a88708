using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// A public direct share (DirectionalType.Public) in the main database: the shipped function IsInShareExIP
    /// holds every user inside it, so a custom-form rule on it serves every importer.
    /// </summary>
    internal static class PublicShare
    {
        private static readonly Lazy<Guid> id = new Lazy<Guid>(() =>
        {
            var share = new NetTrmp.Common.Model.DirectShare.DirectShare { ID = Guid.NewGuid(), Type = (int)NetTrmp.Common.Enums.DirectionalType.Public };
            new NetTrmp.Common.SQLServerDAL.DirectShare.DirectShare().Add(share);
            return share.ID;
        });

        public static Guid Id => id.Value;
    }
}
