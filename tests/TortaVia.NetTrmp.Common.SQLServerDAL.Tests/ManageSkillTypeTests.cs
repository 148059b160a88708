/*
 * Checks sibling ordering of skill types under one parent: children take the next OrderIndex in
 * the order they are added and a QueryId built from the parent's, and deleting a child moves the
 * later siblings down once.
 */
using System;
using Xunit;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.Tests
{
    [Collection("main database")]
    public class ManageSkillTypeTests
    {
        [Fact]
        public void ChildrenGetNextOrderAndQueryIdAndCloseUpOnDelete()
        {
            var dal = new ManageSkillType();
            Model.ManageSkillType New(string text, Guid parent) => new Model.ManageSkillType { MSId = Guid.NewGuid(), MSText = text, ParentMSId = parent, Creator = "admin", CreateTime = DateTime.Now };
            var root = New("root", Guid.Empty);
            var first = New("first", root.MSId);
            var second = New("second", root.MSId);
            // first is added before second, so they get OrderIndex 0 and 1.
            foreach (var m in new[] { root, first, second }) Assert.True(dal.Add(m, true));

            string rootQuery = dal.GetModel(root.MSId).QueryId;
            var stored = dal.GetModel("second", root.MSId);
            Assert.Equal(1, stored.OrderIndex);
            // The child's QueryId is the parent's followed by a colon and its OrderIndex, so
            // second gets rootQuery plus ":1".
            Assert.Equal(rootQuery + ":1", stored.QueryId);

            Assert.True(dal.Delete(first.MSId));
            Assert.Null(dal.GetModel(first.MSId));
            // Removing the child at index 0 moves second from 1 down to 0.
            Assert.Equal(0, dal.GetModel(second.MSId).OrderIndex);
        }

        [Fact]
        public void ARepeatedDeleteLeavesTheSiblingOrderAsIs()
        {
            var dal = new ManageSkillType();
            Model.ManageSkillType New(string text, Guid parent) => new Model.ManageSkillType { MSId = Guid.NewGuid(), MSText = text, ParentMSId = parent, Creator = "admin", CreateTime = DateTime.Now };
            var root = New("root", Guid.Empty);
            var first = New("first", root.MSId);
            var second = New("second", root.MSId);
            var third = New("third", root.MSId);
            foreach (var m in new[] { root, first, second, third }) Assert.True(dal.Add(m, true));

            Assert.True(dal.Delete(first.MSId));
            // This Delete's result is not checked; the assertion only requires that it leaves
            // second and third where the first delete put them.
            dal.Delete(first.MSId);
            Assert.Equal((0, 1), (dal.GetModel(second.MSId).OrderIndex, dal.GetModel(third.MSId).OrderIndex));
        }
    }
}
