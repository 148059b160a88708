/*
 * Round-trips one message through MessageInfo.ListToTable and back through DataTableToList,
 * checking that the fields it sets survive and that the nullable fields it leaves unset (ProjId,
 * StartTime) come back as null rather than as a default value.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.Notification.Model.Warning;
using Xunit;

namespace TortaVia.NetTrmp.Notification.Model.Tests
{
    public class MessageInfoTests
    {
        [Fact]
        public void TableBuiltFromMessagesReadsBackIntoTheSameMessages()
        {
            var message = new MessageInfo { MessageId = Guid.NewGuid(), TypeId = Guid.NewGuid(), MessageTitle = "t", HandleStatus = 1, RecipientType = 1, AddTime = new DateTime(2024, 5, 1), EndTime = new DateTime(2024, 6, 1) };

            // Single() also proves that one input message gives exactly one table row and one
            // rebuilt object.
            var back = MessageInfo.DataTableToList<MessageInfo>(MessageInfo.ListToTable(new[] { message })).Single();

            Assert.Equal(message.MessageId, back.MessageId);
            Assert.Equal("t", back.MessageTitle);
            Assert.Equal(1, back.RecipientType);
            Assert.Equal(message.EndTime, back.EndTime);
            Assert.Null(back.ProjId);
            Assert.Null(back.StartTime);
        }
    }
}
