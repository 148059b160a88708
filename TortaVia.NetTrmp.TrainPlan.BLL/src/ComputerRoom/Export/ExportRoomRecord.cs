/*
 * Builds the table for a ten-day room schedule starting today: one room-name column and ten day
 * columns, then one row per room whose cells list that day's bookings. PrepareData overrides the
 * base Excel export step to fill TableValue and always returns true. customerToken must be set
 * before the export runs, since both searches use it.
 */
using TortaVia.Office.Excel;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ComputerRoom.Export
{
    public class ExportRoomRecord : TortaVia.Office.Excel.Export
    {
        public string customerToken { get; set; }

        protected override bool PrepareData()
        {
            // Maps column position to header text, so rows can address day columns by index j + 1;
            // position 0 is the room-name column.
            Dictionary<int, string> dictionary = new Dictionary<int, string>();

            this.TableValue = new DataTable();

            this.TableValue.Columns.Add("教室名称");

            int primMember = 0;
            dictionary.Add(primMember, "教室名称");

            DateTime startTime = DateTime.Now;


            for (int i = 0; i < 10; i++)
            {
                primMember++;

                // The header is the day name plus the month-day pattern, both taken from the
                // current culture, so headers change with the culture the process runs under.
                string a = startTime.AddDays(i).ToString("m");
                string b = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(startTime.AddDays(i).DayOfWeek);

                this.TableValue.Columns.Add(b + "(" + a + ")");

                dictionary.Add(primMember, b + "(" + a + ")");
            }

            DateTime startDay = startTime.Date;
            // Records are kept when they start on or after today and stop no later than eleven
            // days out, a window one day wider than the ten columns.
            DateTime endDay = startTime.Date.AddDays((double)11);

            var room_basedata = RoomRecord.Search<Model.ComputerRoom.RoomRecord>(customerToken,
                null, null, null, null, null, null, null, null, null, null, null, null, null, 0,
                null, null, null, null, null, null).Where(a => a.StartTime.Date >= startDay && a.StopTime.Date <= endDay);

            List<Model.ComputerRoom.Room> rooms = Room.Search<Model.ComputerRoom.Room>(customerToken,
                null, null, null, null, null, null, null, null, null, null, null, null, 0,
                null, null, null, null, null, null, null);
            if (room_basedata != null)
            {
                foreach (var roomModel in rooms)
                {
                    // This filter is lazy: the Where runs again for each of the ten day columns
                    // below.
                    var roomRecordTable = room_basedata.Where(a => a.RoomID == roomModel.RoomID);

                    DataRow dr = this.TableValue.NewRow();
                    dr.SetField("教室名称", roomModel.RoomName);
                    for (int j = 0; j < 10; j++)
                    {
                        string classs = String.Empty;
                        string day = dictionary[j + 1];
                        foreach (var item in roomRecordTable)
                        {
                            string sError = String.Empty;
                            // Period codes 10, 0, 1 and 2 map to all day, morning, afternoon and
                            // evening; any other code leaves the label empty, giving "()" before
                            // the class.
                            switch (item.Period)
                            {
                                case "10":
                                    sError = "全天";
                                    break;
                                case "0":
                                    sError = "上午";
                                    break;
                                case "1":
                                    sError = "下午";
                                    break;
                                case "2":
                                    sError = "晚上";
                                    break;
                            }

                            // A booking appears only in the column of its start date, even if it
                            // stops on a later day.
                            if (item.StartTime.Date == startTime.AddDays(j).Date)
                            {
                                // Several bookings on one day stack in one cell, each as
                                // "(label)class" on its own line.
                                classs = classs + "(" + sError + ")" + item.UseClass + "\r\n";
                            }

                        }
                        dr.SetField(day, classs);
                    }
                    this.TableValue.Rows.Add(dr);
                }
            }

            return true;
        }
    }
}
