/*
 * Flat view of an outside-training record that adds class name, training cost, begin and end times
 * and year to the cost fields of Outsidetraining. It has no row mapping of its own, and View
 * returns the same Vue route as TrainOut.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    public class OutsidetrainingView:CustomerFormBase
    { 
        public Guid TrainOutId { get; set; }
        public string ClassName { get; set; }
        public decimal TrainCost { get; set; }
        public int TotalCost { get; set; }
        public int TrainDays { get; set; }
        public decimal TrainHours { get; set; }
        public string ApplyType { get; set; }
        public decimal ActualCost { get; set; }
        public decimal OtherCost { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public int YearInfo { get; set; }
        public string View => "/trainplan/trainOut/add/view.vue";
    }
}
