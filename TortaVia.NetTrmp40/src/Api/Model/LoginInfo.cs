/*
 * Reply from the login endpoints; when Token is present, Account.Login uses it to prefetch user
 * info.
 */
using System;

namespace TortaVia.NetTrmp40.Api.Model
{
  public class LoginInfo
    {
        public string Message { get; set; }

        public string State { get; set; }

        public Guid? Token { get; set; }
    }
}
