/*
 * Groups the training program, cost, teacher, time and record fields of one teaching entry into a
 * flat set of properties, with no logic of its own; CountClassHour, ImpCost and RecordId are
 * nullable and may be left unset.
 */
using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    public class TeachModel
    {
        public string TrainingProgramName { get; set; }
        public decimal Cost { get; set; }

        public decimal? CountClassHour { get; set; }
        public decimal? ImpCost { get; set; }

        // Teacher info
        public string TeacherName { get; set; }
        public string TeacherId { get; set; }
        public int TeacherType { get; set; }
        public string CompayId { get; set; }

        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public string PayeeId { get; set; }

        // Teach
        public Guid ID { get; set; }
        public Guid? RecordId { get; set; }
        public string Creator { get; set; }
        public string CreatorName { get; set; }
    }
}
