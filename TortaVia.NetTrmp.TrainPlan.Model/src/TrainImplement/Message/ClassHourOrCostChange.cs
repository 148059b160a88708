/*
 * Message carrying a project's year, course list and extra cost, with a derived total and a type
 * id.
 */
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.Message
{
    public class ClassHourOrCostChange
    {
        public string CustomerToken { get; set; }
        public int Year { get; set; }
        public System.Guid ProjId { get; set; }
        public List<TrainImpCourse> CourseData { get; set; }

        public decimal RestsCost { get; set; }
        public decimal SumCost {
            // Each course adds hours × cost, then RestsCost is added: 10×50 + 4×25 + 20 = 620.
            get {return  CourseData.Sum(t=>t.CountClassHour*t.Cost) + RestsCost;}
        }
        public static string MessageTypeId { get; } = typeof(ClassHourOrCostChange).FullName;
    }
}
