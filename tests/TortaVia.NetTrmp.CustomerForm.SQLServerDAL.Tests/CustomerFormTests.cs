/*
 * Runs the form and use-rule data layers through add, search, update and delete on the
 * collection's shared database. Each test adds its own rows under new GUIDs, and its searches
 * filter by creator, share or ID so that rows stored by other tests do not appear.
 */
using System;
using TortaVia.NetTrmp.Common.Model;
using Xunit;
using FormModel = TortaVia.NetTrmp.CustomerForm.Model.FormInfo;
using UseModel = TortaVia.NetTrmp.CustomerForm.Model.UseInfo;

namespace TortaVia.NetTrmp.CustomerForm.SQLServerDAL.Tests
{
    [Collection("main database")]
    public class CustomerFormTests
    {
        /// <summary>
        /// A fixed value lets the CreatTime read back be compared exactly with the one written.
        /// </summary>
        private static readonly DateTime Now = new DateTime(2024, 5, 6, 7, 8, 9);

        /// <summary>A form is added, found by name, edited, and soft-deleted (State -1: kept, no longer searched).</summary>
        [Fact]
        public void MaintainsForms()
        {
            var dal = new FormInfo();
            var form = new FormModel { FormId = Guid.NewGuid(), Name = "入职登记", Content = "{\"a\":1}", State = 1, Creater = "u1", CreatTime = Now };
            Assert.True(dal.Add(form));
            form.Name = "入职登记表";
            Assert.True(dal.Update(form));
            // The name argument is a LIKE pattern; the creator filter narrows the result to this
            // test's row.
            var found = Assert.Single(dal.Search<FormModel>(null, "入职%", null, null, null, "u1", null));
            // Remark was never set and comes back as null.
            Assert.Equal((form.FormId, "入职登记表", "{\"a\":1}", 1, (string)null, Now), (found.FormId, found.Name, found.Content, found.State, found.Remark, found.CreatTime));

            Assert.True(dal.Delete(form.FormId));
            Assert.Empty(dal.Search<FormModel>(form.FormId, null, null, null, null, null, null));
            Assert.True(dal.Exists(form.FormId));
            // Delete and Update on an unknown ID report false rather than throwing.
            Assert.False(dal.Delete(Guid.NewGuid()));
            Assert.False(dal.Update(new FormModel { FormId = Guid.NewGuid(), CreatTime = Now }));
        }

        /// <summary>A use rule is added, read back with paging, edited, and soft-deleted (DelSign 1: no longer exists).</summary>
        [Fact]
        public void MaintainsUseRules()
        {
            var dal = new UseInfo();
            Guid share = Guid.NewGuid();
            UseModel Rule(int priority) => new UseModel { UseId = Guid.NewGuid(), DirectShareId = share, Priority = priority, TargetName = "TrainPlan.Apply",
                                                          EditFormId = Guid.NewGuid(), ViewFormId = Guid.NewGuid(), CreatId = "u1", CreatTime = Now };
            UseModel first = Rule(2), second = Rule(1);
            Assert.True(dal.Add(first) && dal.Add(second));
            // Every filter given must match: the same ID with another share is not found.
            Assert.True(dal.Exists(first.UseId, share, "TrainPlan.Apply", null));
            Assert.False(dal.Exists(first.UseId, Guid.NewGuid(), null, null));

            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 0, SortField1 = "Priority" };
            // Sorted by Priority ascending, zero-based page 0 of one row holds second, with
            // priority 1, and RecordCount counts both rules.
            var top = Assert.Single(dal.Search<UseModel>(null, share, null, "TrainPlan.%", null, null, null, null, null, page));
            Assert.Equal((second.UseId, second.EditFormId, 2), (top.UseId, top.EditFormId, page.RecordCount));

            first.Remark = "改";
            Assert.True(dal.Update(first));
            // The updated Remark is stored and the remark filter finds it again.
            Assert.Equal("改", Assert.Single(dal.Search<UseModel>(first.UseId, null, null, null, null, null, "改", null, null)).Remark);
            Assert.True(dal.Delete(first.UseId));
            Assert.False(dal.Exists(first.UseId, null, null, null));
            // After first is deleted, only second remains under the share.
            Assert.Equal(second.UseId, Assert.Single(dal.Search<UseModel>(null, share, null, null, null, null, null, null, null)).UseId);
        }
    }
}
