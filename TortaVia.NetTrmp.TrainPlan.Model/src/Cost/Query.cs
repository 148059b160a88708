/*
 * Carries cost query results keyed by company and training program, with no logic. The data are
 * decimal fee amounts, identifiers, an optional record Guid and creator details. QueryInfo adds
 * name, user name and name-type strings. TotalCost, ConfirmCost and CancelCost are plain settable
 * values, and nothing here derives them from the individual fees. Unset decimals stay zero.
 */
using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Cost
{
    public class Query
    {
        public string CompanyName { get; set; }

        public string CompanyID { get; set; }

        public string TrainingProgramName { get; set; }

        public decimal ImpCost { get; set; }

        public decimal TeachingFee { get; set; }

        public decimal OutTrainingFee { get; set; }

        public decimal OutTrafficFee { get; set; }

        public decimal OutAccommodationFee { get; set; }

        public decimal OutEvaluate { get; set; }

        public decimal FileFee { get; set; }

        public decimal ExamFee { get; set; }

        public decimal MaterialScienceFee { get; set; }

        public decimal Contest { get; set; }

        public decimal TeachersDisciples { get; set; }

        public decimal TotalCost { get; set; }

        public decimal ConfirmCost { get; set; }

        public decimal CancelCost { get; set; }

        public Guid ID { get; set; }

        public Guid? RecordId { get; set; }

        public string Creator { get; set; }

        public string CreatorName { get; set; }
    }

    public class QueryInfo : Query
    {
        public string Name { get; set; }

        public string UserName { get; set; }

        public string NameType { get; set; }
    }
}
