/*
 * Exercises the computer room module. It covers the ten-day booking grid export and the audit
 * callbacks that publish applications and requests on fanout exchanges. It also covers room import
 * from a sheet with validation, the booking periods from platform settings, the usage exports per
 * room, unit and day, and CRUD plus cached reads of seats and problem records. Listen subscribes a
 * temporary queue before an audit callback runs and returns a function that waits for the message.
 * Import and BookedRoom create their unit, person, room type and form only when the company is
 * missing, then add fresh rows with random names.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom.Export;
using TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom.Import;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class ComputerRoomTests
    {
        private const string C = EnvironmentFixture.Customer;
        /// <summary>A company of customer "demo" (the audit callbacks find the customer by company).</summary>
        private readonly string company;

        public ComputerRoomTests()
        {
            // Appends ":1" to the value DemoCompany returns. The same string is stored on the
            // applications and passed to the audit callbacks.
            company = EnvironmentFixture.DemoCompany() + ":1";
        }

        /// <summary>
        /// Builds an application with a fresh ID, a time range of today and AuditState 1.
        /// applicationNewId links it to a booking request when one is given.
        /// </summary>
        private static M.Application NewApplication(Guid? applicationNewId, string company) => new M.Application { ApplicationID = Guid.NewGuid(), ApplicationNewID = applicationNewId, ApplicationName = "Exam", CompanyID = company, TimeBegin = DateTime.Today, TimeEnd = DateTime.Today, AuditState = 1, CreateTime = DateTime.Now };

        /// <summary>Subscribes a temporary queue to a fanout exchange and returns the first message the filter accepts.</summary>
        private static Func<T> Listen<T>(string messageTypeId, Func<T, bool> accept)
        {
            // The Action writes this from the consumer's side, and the returned function reads it
            // only after done is set.
            T got = default(T);
            var done = new ManualResetEventSlim();
            // Each call gets its own queue through a new Guid in the id. The fanout exchange
            // copies every message of the type to that queue, so the filter picks out this test's
            // message. The Action returns true for each message, including the ones it skips.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<T>
            {
                CustomerQueueId = "test-room-" + Guid.NewGuid().ToString("N"), TempCustomer = true, ExchangeType = ExchangeTypeEnum.Fanout, MessageTypeId = messageTypeId,
                Action = (key, msg) => { if (accept(msg)) { got = msg; done.Set(); } return true; }
            });
            // Waits up to ten seconds and fails the test if no accepted message arrived in that
            // time.
            return () => { Assert.True(done.Wait(10000)); return got; };
        }

        [Fact]
        public void RoomBookingsAreExportedAsATenDayGrid()
        {
            // A random six-character suffix keeps the room name unique, so the grid row can be
            // found by name.
            var room = new M.Room { RoomID = Guid.NewGuid(), RoomName = "Lab " + Guid.NewGuid().ToString("N").Substring(0, 6), ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), CreateTime = DateTime.Now };
            Assert.True(Room.Add(C, room));
            // The booking is tomorrow at 14:00 for two hours, which puts it in the afternoon of
            // the grid's second day column.
            DateTime tomorrow = DateTime.Today.AddDays(1).AddHours(14);
            Assert.True(RoomRecord.Add(C, new M.RoomRecord { RoomRecordID = Guid.NewGuid(), RoomID = room.RoomID, StartTime = tomorrow, StopTime = tomorrow.AddHours(2), UseClass = "Welding", Period = "1", Status = 1, CreateTime = DateTime.Now }));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            Assert.True(new ExportRoomRecord { customerToken = C, SaveFilePath = path }.BeginWorkSynchronization());

            using (var s = File.OpenRead(path))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // The room name column plus ten day columns give 11 cells, and LastCellNum is one
                // past the last cell index.
                Assert.Equal(11, sheet.GetRow(0).LastCellNum);
                // Finds the room's row by name among all data rows, since other tests add rooms to
                // the same grid.
                var row = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).Single(r => r.GetCell(0).StringCellValue == room.RoomName);
                Assert.Equal("", row.GetCell(1).StringCellValue);
                // Today's column is empty. Tomorrow's column shows the use class after the
                // afternoon label, and trailing whitespace is trimmed before the comparison.
                Assert.Equal("(下午)Welding", row.GetCell(2).StringCellValue.TrimEnd());
            }
        }

        [Fact]
        public void AuditedApplicationIsPublishedOnItsFanoutExchange()
        {
            var app = NewApplication(null, company);
            Assert.True(Application.Add(C, app));
            // The listener is set up before the callback so that the published message is not
            // missed.
            var message = Listen<M.Application>(M.Application.MessageTypeId, m => m.ApplicationID == app.ApplicationID);

            new Application().OnAuditCompleted(app.ApplicationID, Guid.Empty, company);

            // The published application carries the AuditState 1 it was stored with.
            Assert.Equal(1, message().AuditState);
        }

        [Fact]
        public void AuditedRequestMarksItsBookingsAndIsPublished()
        {
            Guid requestId = Guid.NewGuid();
            var booking = NewApplication(requestId, company);
            Assert.True(Application.Add(C, booking));
            Assert.True(ApplicationNew.Add(C, new M.ApplicationNew { ApplicationNewID = requestId, ApplicationID = booking.ApplicationID, Company = company, AuditState = 5, CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() }));
            var message = Listen<M.ApplicationNew>(M.ApplicationNew.MessageTypeId, m => m.ApplicationNewID == requestId);

            // Guid.Empty and the company are passed as the callback's other arguments.
            new ApplicationNew().OnAuditCompleted(requestId, Guid.Empty, company);

            Assert.Equal(5, message().AuditState);
            // The published request keeps its own AuditState 5, while the linked booking's
            // AuditState becomes 6.
            Assert.Equal(6, Application.GetModel(C, booking.ApplicationID).AuditState);
        }

        /// <summary>Imports the rows into unit CRI (manager crm1 "Ma", room type "Lecture", form of target Test.ComputerRoom).</summary>
        private RoomImport Import(params string[][] rows)
        {
            // Unit CRI, its manager, the room type and the form are created only on first use.
            // Later calls reuse them, so no duplicates are added.
            if (TortaVia.NetTrmp.Common.BLL.Company.GetModel("CRI") == null)
            {
                TortaVia.NetTrmp.Common.BLL.Company.Add(new TortaVia.NetTrmp.Common.Model.Company { ID = "CRI", Name = "Training Center", Parent = "0", State = 1 });
                TortaVia.NetTrmp.Common.BLL.People.Add(new TortaVia.NetTrmp.Common.Model.People { Username = "crm1", Name = "Ma", Company = "CRI", RegTime = DateTime.Now });
                RoomType.Add(C, new M.RoomType { RoomTypeID = Guid.NewGuid(), RoomTypeName = "Lecture", IsEnable = 1, CreateTime = DateTime.Now });
                Guid form = Guid.NewGuid();
                new CustomerForm.SQLServerDAL.FormInfo().Add(new CustomerForm.Model.FormInfo { FormId = form, Name = "教室", State = 1, CreatTime = DateTime.Now, Content = "{\"Title\":\"教室\",\"Rules\":[]}" });
                new CustomerForm.SQLServerDAL.UseInfo().Add(new CustomerForm.Model.UseInfo { UseId = Guid.NewGuid(), DirectShareId = PublicShare.Id, Priority = 1, TargetName = "Test.ComputerRoom", EditFormId = form, ViewFormId = form, CreatTime = DateTime.Now });
            }
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet();
            // Each row must have ten cells, matching the header's ten titles. In error messages
            // the header counts as row 1.
            var all = new[] { new[] { "教室名称", "所属单位", "所属单位名称", "教室地址", "管理员", "管理员姓名", "座位数", "教室类型", "开始时间", "截至时间" } }.Concat(rows).ToArray();
            for (int i = 0; i < all.Length; i++) { var r = sheet.CreateRow(i); for (int j = 0; j < 10; j++) r.CreateCell(j).SetCellValue(all[i][j]); }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var stream = File.Create(path)) book.Write(stream);
            // ExtendDataName selects the form registered for Test.ComputerRoom. The run's result
            // is not checked here; callers inspect Errors instead.
            var import = new RoomImport { CustomerToken = C, CurUsername = "admin", CompanyIdAt = "CRI", PeopleRange = "CRI", ExtendDataName = "Test.ComputerRoom", OpenFilePath = path };
            import.BeginWorkSynchronization();
            return import;
        }

        [Fact]
        public void RoomsAreImportedFromTheSheet()
        {
            var import = Import(new[] { "Room 101", "CRI", "Training Center", "Bldg 1", "crm1", "Ma", "30", "Lecture", "08:00", "17:30" });
            Assert.Empty(import.Errors);
            var room = Room.Search<M.Room>(C, RoomName: "Room 101", CompanyID: "CRI").Single();
            // The seat count goes into ColumnNum, the room type is stored by its name, the end
            // time is kept as text and the importing user becomes Creator.
            Assert.Equal((30, "Lecture", "17:30", "admin"), (room.ColumnNum, room.RoomTypeName, room.EndTime, room.Creator));
        }

        [Fact]
        public void ImportWithAWrongUnitNameOrTimeSavesNothing()
        {
            var import = Import(new[] { "Room 201", "CRI", "Training Center", "Bldg 2", "crm1", "Ma", "20", "Lecture", "08:00", "17:00" },
                new[] { "Room 202", "CRI", "Center", "Bldg 2", "crm1", "Ma", "20", "Lecture", "08:15", "17:00" });
            // The second data row, row 3, has a wrong unit name and the minute 15. Both errors are
            // reported for that row.
            Assert.Equal(new[] { "第3行所属单位【CRI】的部门名称错误，正确名称为【Training Center】！", "第3行【开始时间】格式有误，分钟的时间只能为00或30;例如:12:00或12:30！" }, import.Errors.Select(e => e.ShowMessage));
            // Any error stops the whole import, so the valid Room 201 is not saved either.
            Assert.Empty(Room.Search<M.Room>(C, RoomName: "Room 20%"));
        }

        [Fact]
        public void ImportWithoutAFormForTheTargetSavesNothingAndSaysSo()
        {
            XSSFWorkbook book;
            // Calling Import with no rows sets up unit CRI and yields a sheet that holds only the
            // header.
            using (var s = File.OpenRead(Import().OpenFilePath)) book = new XSSFWorkbook(s); // unit CRI is set up, the sheet has only its header
            var r = book.GetSheetAt(0).CreateRow(1);
            string[] row = { "Room 501", "CRI", "Training Center", "Bldg 5", "crm1", "Ma", "20", "Lecture", "08:00", "17:00" };
            for (int j = 0; j < 10; j++) r.CreateCell(j).SetCellValue(row[j]);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var f = File.Create(path)) book.Write(f);
            // No form is registered for Test.NoForm.
            var import = new RoomImport { CustomerToken = C, CurUsername = "admin", CompanyIdAt = "CRI", PeopleRange = "CRI", ExtendDataName = "Test.NoForm", OpenFilePath = path };
            // Without a form the import returns false with a single error and saves nothing, even
            // though the row itself is valid.
            Assert.False(import.BeginWorkSynchronization());
            Assert.Equal("未找到表单信息，无法导入！", import.Errors.Single().ShowMessage);
            Assert.Empty(Room.Search<M.Room>(C, RoomName: "Room 501"));
        }

        [Fact]
        public void BookingPeriodsComeFromTheShippedPlatformSettings()
        {
            var periods = ApplicationNew.ClassroomAppointmentPeriod(C);
            Assert.Equal(new[] { "0", "1", "2" }, periods.Select(p => p.id));
            // Period 1 is the afternoon: half a day, from 14:00 to 18:00.
            Assert.Equal(("下午", "0.5", "14:00:00", "18:00:00"), (periods[1].name, periods[1].timeNumber, periods[1].beginTime, periods[1].endTime));
        }

        /// <summary>A room of unit CRU with one approved booking today, in the afternoon (period "1") unless "0" asks for the morning.</summary>
        private M.Room BookedRoom(string period = "1", Guid? roomTypeId = null)
        {
            if (TortaVia.NetTrmp.Common.BLL.Company.GetModel("CRU") == null)
                TortaVia.NetTrmp.Common.BLL.Company.Add(new TortaVia.NetTrmp.Common.Model.Company { ID = "CRU", Name = "Room Unit", Parent = "0", State = 1 });
            var room = new M.Room { RoomID = Guid.NewGuid(), RoomName = "Hall " + Guid.NewGuid().ToString("N").Substring(0, 6), RoomTypeID = roomTypeId, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), CreateTime = DateTime.Now };
            Assert.True(Room.Add(C, room));
            Guid requestId = Guid.NewGuid();
            var booking = NewApplication(requestId, "CRU");
            Assert.True(Application.Add(C, booking));
            Assert.True(ApplicationNew.Add(C, new M.ApplicationNew { ApplicationNewID = requestId, ApplicationID = booking.ApplicationID, Company = "CRU", AuditState = 5, CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() }));
            // Period "0" books 8:00 to 12:00 and any other value books 14:00 to 18:00. The Period
            // column stores the given string, so "10" keeps an afternoon time span.
            Assert.True(RoomRecord.Add(C, new M.RoomRecord { RoomRecordID = Guid.NewGuid(), ApplicationID = booking.ApplicationID, RoomID = room.RoomID, StartTime = DateTime.Today.AddHours(period == "0" ? 8 : 14), StopTime = DateTime.Today.AddHours(period == "0" ? 12 : 18), UseClass = "Welding", Period = period, Status = 1, CreateTime = DateTime.Now }));
            return room;
        }

        /// <summary>Runs the export and reads back its header row and first data row.</summary>
        private static (string[] Head, string[] Row) ExportRows(TortaVia.Office.Excel.Export export)
        {
            export.SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            // If the export fails, the assertion message lists its errors joined by semicolons.
            Assert.True(export.BeginWorkSynchronization(), string.Join(";", export.Errors.Select(e => e.ShowMessage)));
            using (var s = File.OpenRead(export.SaveFilePath))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Cells are turned into text, so counts and days appear as strings such as "1",
                // "0.5" and "0.0".
                string[] Cells(int r) => sheet.GetRow(r).Cells.Select(c => c.ToString()).ToArray();
                return (Cells(0), Cells(1));
            }
        }

        /// <summary>
        /// Count and days columns for the three periods and the total, in the order the exports
        /// write them.
        /// </summary>
        private static readonly string[] PeriodColumns = { "上午_次数", "上午_天数", "下午_次数", "下午_天数", "晚上_次数", "晚上_天数", "合计_次数", "合计_天数" };
        /// <summary>
        /// Sorts by room name with 20 rows per page.
        /// </summary>
        private static readonly NetTrmp.Common.Model.PageInfo ByName = new NetTrmp.Common.Model.PageInfo { SortField1 = "RoomName", PageSize = 20 };

        [Fact]
        public void RoomUseIsExportedPerRoomAndPeriod()
        {
            var room = BookedRoom();
            var (head, row) = ExportRows(new ExportClassroomList { customerToken = C, roomIds = room.RoomID, pageInfo = ByName });
            Assert.Equal(new[] { "序号", "教室名称" }.Concat(PeriodColumns), head);
            // One afternoon booking gives an afternoon count of 1 and 0.5 days, and the same in
            // the totals. Morning and evening stay at 0 and 0.0.
            Assert.Equal(new[] { "1", room.RoomName, "0", "0.0", "1", "0.5", "0", "0.0", "1", "0.5" }, row);
        }

        [Fact]
        public void EachRoomIsExportedWithOnlyItsOwnBookings()
        {
            Guid roomType = Guid.NewGuid();
            var morning = BookedRoom("0", roomType);
            var afternoon = BookedRoom("1", roomType);
            var export = new ExportClassroomList { customerToken = C, roomTypeIds = roomType, pageInfo = ByName, SaveFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx") };
            Assert.True(export.BeginWorkSynchronization());
            using (var s = File.OpenRead(export.SaveFilePath))
            {
                var sheet = WorkbookFactory.Create(s).GetSheetAt(0);
                // Rows are keyed by the room name in cell 1, and the period cells are taken from
                // column 2 on, so the check does not depend on row order.
                var rows = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).ToDictionary(r => r.GetCell(1).ToString(), r => r.Cells.Skip(2).Select(c => c.ToString()));
                // The morning room counts only in the first period, and the afternoon room only in
                // the second, even though they share a room type.
                Assert.Equal(new[] { "1", "0.5", "0", "0.0", "0", "0.0", "1", "0.5" }, rows[morning.RoomName]);
                Assert.Equal(new[] { "0", "0.0", "1", "0.5", "0", "0.0", "1", "0.5" }, rows[afternoon.RoomName]);
            }
        }

        [Fact]
        public void RoomUseIsExportedPerUnit()
        {
            var room = BookedRoom();
            var (head, row) = ExportRows(new ExportRoomCompanyList { customerToken = C, companyId = "CRU", roomIds = room.RoomID, pageInfo = new NetTrmp.Common.Model.PageInfo { SortField1 = "CompanyId" } });
            Assert.Equal(new[] { "序号", "机构编号", "机构名称" }.Concat(PeriodColumns), head);
            Assert.Equal(new[] { "1", "CRU", "Room Unit", "0", "0.0", "1", "0.5", "0", "0.0", "1", "0.5" }, row);
        }

        [Fact]
        public void RoomUseIsExportedPerDay()
        {
            var room = BookedRoom();
            var (head, row) = ExportRows(new ExportClassroomViewInfo { customerToken = C, statisticsType = "按天", roomIds = room.RoomID, pageInfo = ByName });
            Assert.Equal(new[] { "序号", "日期" }.Concat(PeriodColumns), head);
            Assert.Equal(new[] { "1", DateTime.Today.ToString("yyyy-MM-dd"), "0", "0.0", "1", "0.5", "0", "0.0", "1", "0.5" }, row);
        }

        [Fact]
        public void AWholeDayBookingCountsEachPeriodsDaysOnce()
        {
            var room = BookedRoom("10");
            // Period "10" counts once in each of the three periods with 0.5 days each, so the
            // totals are 3 and 1.5. All three exports must agree.
            string[] expected = { "1", "0.5", "1", "0.5", "1", "0.5", "3", "1.5" };
            Assert.Equal(expected, ExportRows(new ExportClassroomList { customerToken = C, roomIds = room.RoomID, pageInfo = ByName }).Row.Skip(2));
            // The unit export has one more leading column, so its period cells start at column 3.
            Assert.Equal(expected, ExportRows(new ExportRoomCompanyList { customerToken = C, companyId = "CRU", roomIds = room.RoomID, pageInfo = new NetTrmp.Common.Model.PageInfo { SortField1 = "CompanyId" } }).Row.Skip(3));
            Assert.Equal(expected, ExportRows(new ExportClassroomViewInfo { customerToken = C, statisticsType = "按天", roomIds = room.RoomID, pageInfo = ByName }).Row.Skip(2));
        }

        [Fact]
        public void SeatsOfARoomAreMaintained()
        {
            Guid roomId = Guid.NewGuid();
            var seat = new M.Seat { SeatID = Guid.NewGuid(), RoomID = roomId, SeatName = "A1", SearColumnNum = 1, SeatRowNum = 1, Creator = "admin", CreateTime = DateTime.Now };
            Assert.True(Seat.Add(C, seat));
            Assert.True(Seat.Add(C, new M.Seat { SeatID = Guid.NewGuid(), RoomID = roomId, SeatName = "A2", SearColumnNum = 2, SeatRowNum = 1, Creator = "admin", CreateTime = DateTime.Now }));
            Assert.Equal(new[] { "A1", "A2" }, Seat.Search<M.Seat>(C, RoomID: roomId, DeleteSign: 0).Select(s => s.SeatName).OrderBy(n => n));

            seat.SeatRowNum = 3;
            seat.UpdateUser = "admin";
            Assert.True(Seat.Update(C, seat));
            // Update stores the new row number and the UpdateUser set on the model.
            Assert.Equal((3, "admin"), (Seat.GetModel(C, seat.SeatID).SeatRowNum, Seat.GetModel(C, seat.SeatID).UpdateUser));
            Assert.True(Seat.Delete(C, seat.SeatID));
            // After Delete, a search without DeleteSign returns only A2, so the deleted seat is no
            // longer listed.
            Assert.Equal("A2", Seat.Search<M.Seat>(C, RoomID: roomId).Single().SeatName);
        }

        [Fact]
        public void ProblemRecordsAreSearchedByTheFlaggedFields()
        {
            Guid roomId = Guid.NewGuid();
            var seen = new M.ProblemRecord { ID = Guid.NewGuid(), RoomID = roomId, RoomName = "Lab", Info = "Projector broken", isView = 1, CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            var open = new M.ProblemRecord { ID = Guid.NewGuid(), RoomID = roomId, RoomName = "Lab", Info = "Seat 3 loose", CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(ProblemRecord.Add(C, seen));
            Assert.True(ProblemRecord.Add(C, open));
            Assert.True(ProblemRecord.Exists(C, seen.ID));

            // isView 1 on its own does not filter, and both records are returned.
            Assert.Equal(2, ProblemRecord.Search<M.ProblemRecord>(C, roomId, isView: 1).Length);
            // IsSearchisView with isView left at its default selects only the record not yet
            // viewed.
            Assert.Equal(open.ID, ProblemRecord.Search<M.ProblemRecord>(C, roomId, IsSearchisView: true).Single().ID);
            // IsSearchInfo with a % pattern matches Info by prefix.
            Assert.Equal(seen.ID, ProblemRecord.Search<M.ProblemRecord>(C, roomId, IsSearchInfo: true, Info: "Projector%").Single().ID);

            open.isView = 1;
            Assert.True(ProblemRecord.Update(C, open));
            // Once open is updated, both records match the isView 1 filter.
            Assert.Equal(2, ProblemRecord.Search<M.ProblemRecord>(C, roomId, IsSearchisView: true, isView: 1).Length);
            Assert.True(ProblemRecord.Delete(C, seen.ID));
            Assert.Null(ProblemRecord.GetModel(C, seen.ID));
        }

        [Fact]
        public void CachedProblemRecordFollowsUpdateAndDelete()
        {
            var record = new M.ProblemRecord { ID = Guid.NewGuid(), RoomID = Guid.NewGuid(), RoomName = "Lab", Info = "Fan noisy", CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(ProblemRecord.Add(C, record));
            Assert.Equal("Fan noisy", ProblemRecord.GetModelByCache(C, record.ID).Info);
            record.Info = "Fan fixed";
            Assert.True(ProblemRecord.Update(C, record));
            // The entry was cached by the first read, so this read shows that Update refreshes or
            // drops the cached copy.
            Assert.Equal("Fan fixed", ProblemRecord.GetModelByCache(C, record.ID).Info);
            Assert.True(ProblemRecord.Delete(C, record.ID));
            // Delete also removes the cached entry.
            Assert.Null(ProblemRecord.GetModelByCache(C, record.ID));
        }
    }
}
