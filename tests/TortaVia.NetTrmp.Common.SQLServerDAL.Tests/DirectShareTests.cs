/*
 * Exercises the direct-share data layer on one set of rows built by the static constructor, which
 * the three tests then read to ask who is inside a share, how many people it counts and which
 * people it lists. The shares dictionary maps each kind to its one share ID, so each test picks a
 * share by its DirectionalType. The rows stay in the database shared by the 'main database'
 * collection, so any figure taken over all people depends on what the collection's other tests
 * have stored at that moment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using Xunit;
using DB = TortaVia.NetTrmp.Common.DBUtility.SqlHelper;
using Share = TortaVia.NetTrmp.Common.Model.DirectShare.DirectShare;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.Tests
{
    /// <summary>
    /// Two people (ds1 of company DS, ds2 of its sub-company DS:1, ds2 in role 901) and one share of each kind,
    /// read through the shipped functions IsInShareExIP and DirectionalGetCount and GetDirectSharePeople.
    /// </summary>
    [Collection("main database")]
    public class DirectShareTests
    {
        private static readonly DirectShare.DirectShare dal = new DirectShare.DirectShare();
        /// <summary>
        /// Filled once by the static constructor and read by every test.
        /// </summary>
        private static readonly Dictionary<DirectionalType, Guid> shares = new Dictionary<DirectionalType, Guid>();

        /// <summary>
        /// Runs once, before the first test of the class touches dal or shares; the Public share
        /// gets no member rows, so its membership comes from its type alone.
        /// </summary>
        static DirectShareTests()
        {
            foreach (var (user, company) in new[] { ("ds1", "DS"), ("ds2", "DS:1") })
                new People().Add(new Model.People { Username = user, Name = "N" + user, Password = "p", Audited = "1", Company = company, RegTime = DateTime.Now });
            DB.ExecuteNonQuery("insert into tdcom_RoleUser (Username, RoleID) values (@Username, 901)", new[] { new SqlParameter("@Username", "ds2") });
            foreach (DirectionalType type in new[] { DirectionalType.Company, DirectionalType.CompanyCurrentUser, DirectionalType.People, DirectionalType.Public, DirectionalType.IP, DirectionalType.RoleGroup })
            {
                shares[type] = Guid.NewGuid();
                Assert.True(dal.Add(new Share { ID = shares[type], Type = (int)type, ContentMd5Code = "md5" }));
            }
            // The Company share names DS:1 and the CompanyCurrentUser share names DS; the tests
            // show both reach sub-companies, so ds2 belongs to both.
            Assert.True(new DirectShare.DirectShare_com().Add(shares[DirectionalType.Company], new List<string> { "DS:1" }));
            Assert.True(new DirectShare.DirectShare_com().Add(shares[DirectionalType.CompanyCurrentUser], new List<string> { "DS" }));
            // The numeric bounds are the ones IsInShareExIP compares against the plain integer
            // address passed in.
            Assert.True(new DirectShare.DirectShare_IP().Add(new Model.DirectShare.DirectShare_IP { SelfID = Guid.NewGuid(), ID = shares[DirectionalType.IP], IP_nStart = 167772160, IP_nEnd = 167772415, IP_Start = "10.0.0.0", IP_End = "10.0.0.255" }));
            DB.ExecuteNonQuery("insert into DirectShare_User (ID, Username) values (@ID, 'ds1'); insert into DirectShare_role (ID, RoleID) values (@Role, 901)",
                new[] { new SqlParameter("@ID", shares[DirectionalType.People]), new SqlParameter("@Role", shares[DirectionalType.RoleGroup]) });
        }

        /// <summary>Who is inside each share: by company with its sub-companies, user, role, IP; a public share holds all, an unknown none.</summary>
        [Fact]
        public void IsInShareExIPTellsWhoIsInsideEachShare()
        {
            // Local shorthand; ip defaults to 0 for shares that are not judged by address.
            bool In(DirectionalType type, string user, string company, uint ip = 0) => dal.IsInShareExIP(shares[type], user, company, ip);
            // Membership follows the company passed in, not a stored user: DS, the parent, is
            // outside the DS:1 share, while DS:1 and its sub-company DS:1:3 are inside, even for
            // the unknown user x.
            Assert.Equal(new[] { false, true, true }, new[] { In(DirectionalType.Company, "ds1", "DS"), In(DirectionalType.Company, "ds2", "DS:1"), In(DirectionalType.Company, "x", "DS:1:3") });
            Assert.True(In(DirectionalType.CompanyCurrentUser, "ds1", "DS"));
            Assert.Equal((true, false), (In(DirectionalType.People, "ds1", "DS"), In(DirectionalType.People, "ds2", "DS:1")));
            Assert.Equal((true, false), (In(DirectionalType.RoleGroup, "ds2", "DS:1"), In(DirectionalType.RoleGroup, "ds1", "DS")));
            // 167772170 is ten above the stored start and falls inside; 167772416 is one past the
            // stored end and falls outside.
            Assert.Equal((true, false), (In(DirectionalType.IP, null, null, 167772170), In(DirectionalType.IP, null, null, 167772416)));
            Assert.True(In(DirectionalType.Public, "anyone", null));
            // A share ID that was never added yields false rather than an error.
            Assert.False(dal.IsInShareExIP(Guid.NewGuid(), "ds1", "DS", 0));
        }

        /// <summary>The count of each share is the number of people GetDirectSharePeople lists for it.</summary>
        [Fact]
        public void GetUserCountCountsThePeopleOfTheShare()
        {
            // The public share counts every row of People, so the total is read now, after
            // whatever the collection's other tests have added or deleted.
            int all = Convert.ToInt32(DB.ExecuteScalar("select count(*) from People"));
            // OrderBy on the key sorts by the enum's numeric values, giving the order in the
            // comment below; Company counts ds2, People ds1, IP 0 as it has no person rows,
            // CompanyCurrentUser 2 because DS covers ds1 and ds2, RoleGroup ds2.
            var counts = shares.OrderBy(s => s.Key).Select(s => dal.GetUserCount(s.Value)).ToArray();
            // Company, People, Public, IP, CompanyCurrentUser, RoleGroup
            Assert.Equal(new[] { 1, 1, all, 0, 2, 1 }, counts);
            Assert.Equal(0, dal.GetUserCount(Guid.NewGuid()));
        }

        /// <summary>The people of a share under a root company, by name, one page at a time, with their company's name.</summary>
        [Fact]
        public void GetDirectSharePeopleListsThePeopleOfTheShare()
        {
            // CurrentPageIndex counts from zero: with one row per page sorted by Username, index 1
            // returns the second of ds1 and ds2, and RecordCount is set to the total.
            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 1, SortField1 = "Username" };
            DataRow row = Assert.Single(dal.GetDirectSharePeople(shares[DirectionalType.CompanyCurrentUser], page, "DS", "Nds").Rows.Cast<DataRow>());
            // RealName carries the person's Name, seeded as N plus the user name, which is why the
            // filter Nds matches both people.
            Assert.Equal(("ds2", "Nds2", 2), ((string)row["Username"], (string)row["RealName"], page.RecordCount));
            // With root "0" and no PageInfo the role share still returns ds2, whose company is
            // DS:1.
            Assert.Equal("ds2", Assert.Single(dal.GetDirectSharePeople(shares[DirectionalType.RoleGroup], null, "0", null).Rows.Cast<DataRow>())["Username"]);
            // The IP share lists no one, matching its count of 0.
            Assert.Empty(dal.GetDirectSharePeople(shares[DirectionalType.IP], null, "0", null).Rows);
        }
    }
}
