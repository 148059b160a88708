/*
 * Plain data holder with no logic: two Guid ids, an integer Type, a user name, a delete flag,
 * creator, creation time and an optional year.
 */
using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    public class GQPostUser
    {


		public Guid ID { get; set; }

		public Guid ProjID { get; set; }

		public int Type { get; set; }

		public string Username { get; set; }

		public int DeleteSign { get; set; }

		public string Creator { get; set; }

		public DateTime CreateTime { get; set; }

		public int? Year { get; set; }


	}
}
