/*
 * Wraps the remote account and people endpoints in static calls that wait on NetTrmpClient's tasks
 * through .Result. Most methods build a key from this class's full name, the method name and the
 * token or request fields. They then pass GetOrAddCache a factory that sends the request, along
 * with an expiry three minutes from now. Login and SearchPeoplesByExAttribute send without the
 * cache, and Login then calls GetUserInfo with the token it got back. The methods that return
 * List<int> always hand back a new list, which is empty when nothing came back.
 */
using TortaVia.Cache;
using TortaVia.Cache.Memory;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp40.Api.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp40.Api
{
    public static class Account
    {
        /// <summary>
        /// The anonymous template given to SendRequestAnonymous only fixes the shape of the reply,
        /// so Data is read as an object with an Info field. Copy returns a shallow clone of what
        /// GetOrAddCache gives back, and a null result stays null.
        /// </summary>
        public static PeopleShow GetUserInfo(Guid token)
        {
            // For example "TortaVia.NetTrmp40.Api.Account.GetUserInfo." followed by the token's
            // hyphenated Guid text, so each token gets its own key.
            var key = $"{typeof(Account).FullName}.{nameof(GetUserInfo)}.{token}";
            var result = NetTrmpClient.Cache.GetOrAddCache(key, k =>
            {
                var response = NetTrmpClient.SendRequestAnonymous(token, "Api/Common/Account/GetMyInfo", null, new { Info = default(PeopleShow) }).Result;
                return response?.Info;
            }, DateTime.Now.AddMinutes(3));

            return result?.Copy();
        }
        public static List<int> GetMyPermission(Guid token)
        {
            var key = $"{typeof(Account).FullName}.{nameof(GetMyPermission)}.{token}";
            var result = NetTrmpClient.Cache.GetOrAddCache(key, k =>
            {
                var response = NetTrmpClient.SendRequest<ListResponse<int>>(token, "Api/Common/Account/GetMyPermission", null).Result;
                return response?.List;
            }, DateTime.Now.AddMinutes(3));
            // The new list is separate from the instance GetOrAddCache returned, so callers can
            // change it freely; a null result becomes an empty list.
            return result == null ? new List<int>() : new List<int>(result);
        }

        public static List<int> GetMyMoudle(Guid token)
        {
            var key = $"{typeof(Account).FullName}.{nameof(GetMyMoudle)}.{token}";
            var result = NetTrmpClient.Cache.GetOrAddCache(key, k =>
            {
                var response = NetTrmpClient.SendRequest<ListResponse<int>>(token, "Api/Common/Customer/GetModuleList", null).Result;
                return response?.List;
            }, DateTime.Now.AddMinutes(3));
            return result == null ? new List<int>() : new List<int>(result);
        }

        public static LoginInfo Login(string Username, string Password)
        {
            var data = new sendData();
            data.Username = Username;
            data.Password = Password;
            var response = NetTrmpClient.SendRequest<LoginInfo>(Guid.Empty, "Api/Common/Login/Login", data).Result;
            // The profile is discarded; the call only runs the user-info request under the new
            // token's key. A null response or a null Token skips it.
            if (response?.Token != null)
                GetUserInfo(response.Token.Value);

            return response;
        }

        public static LoginInfo LoginNoPassword(string Username)
        {
            // There is no separator before the username: user "bob" gives
            // "TortaVia.NetTrmp40.Api.Account.Loginbob".
            var key = $"{typeof(Account).FullName}.{nameof(Login)}" + Username;
            return NetTrmpClient.Cache.GetOrAddCache(key, k =>
            {
                var data = new sendDataNoPassword();
                data.UserId = Username;
                return NetTrmpClient.SendRequest<LoginInfo>(Guid.Empty, "Api/Common/Login/LoginNoPassword", data).Result;

            }, DateTime.Now.AddMinutes(3));
        }

        public static List<int> GetManageRange(Guid token)
        {
            var key = $"{typeof(Account).FullName}.{nameof(GetManageRange)}.{token}";
            var result = NetTrmpClient.Cache.GetOrAddCache(key, k =>
            {
                var response = NetTrmpClient.SendRequest<ListResponse<int>>(token, "Api/Common/Account/GetManageRange", null).Result;
                return response?.List;
            }, DateTime.Now.AddMinutes(3));
            return result == null ? new List<int>() : new List<int>(result);
        }

        public class sendData
        {
            public string Password { get; set; }
            public string Username { get; set; }
        }

        public class sendDataNoPassword
        {
            public string UserId { get; set; }
        }
        public static List<AssessmentStuTrackResponse> GetComapnyAssessStuDetail(Guid token, AssessementTrackRequest Detail)
        {
            // A null QuestionId becomes an empty segment, as in "...{AssessmentId}..{ProjId}".
            // TeacherList is not part of the key, and a null Detail throws here.
            var key = $"{typeof(Account).FullName}.{nameof(GetComapnyAssessStuDetail)}.{token}.{Detail.CompanyId}.{Detail.AssessmentId}.{Detail.QuestionId}." + Detail.ProjId.ToString();
            // Unlike the List<int> methods, this returns the list exactly as GetOrAddCache gives
            // it, and the list may be null.
            return NetTrmpClient.Cache.GetOrAddCache(key, k =>
            {
                var response = NetTrmpClient.SendRequest<ListResponse<AssessmentStuTrackResponse>>(token, "Api/TrainingAssess/AssessmentManage/GetComapnyAssessStuDetail", Detail).Result;
                return response?.List;
            }, DateTime.Now.AddMinutes(3));
        }

        /// <summary>
        /// Not cached; returns null when the call fails or the reply has no List.
        /// </summary>
        public static List<SearchPeoplesByExAttributeResponse> SearchPeoplesByExAttribute(Guid token, SearchPeoplesByExAttributeRequest Detail)
        {
            var result = NetTrmpClient.SendRequest<ListResponse<SearchPeoplesByExAttributeResponse>>(token, "Api/Common/PeopleSelection/SearchPeoplesByExAttribute", Detail).Result;
            return  result?.List;
        }


    }
}
