/*
 * User profile read from the GetMyInfo reply. Copy makes a shallow MemberwiseClone, so
 * Account.GetUserInfo hands each caller a separate instance.
 */
using System;
namespace TortaVia.NetTrmp40.Api.Model
{
    public class PeopleShow
    {
        public int UserId { get; set; }

        public string Username { get; set; }

        public string Realname { get; set; }

        public int CompanyId { get; set; }

        public string CompanyName { get; set; }

        public   Guid? Portrait { get; set; }

        public Guid? Photo { get; set; }
        public PeopleShow Copy()
        {
            return MemberwiseClone() as PeopleShow;
        }
    }
}
