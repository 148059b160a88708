/*
 * Plain data holder whose snake_case properties name a table, employee, project, company, type and
 * date. It has no logic.
 */
using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Email
{
    public class Audit
    {
        public string table_name { get; set; }

        public string emp_id { get; set; }

        public Guid proj_id { get; set; }

        public string proj_name { get; set; }

        public string company_id { get; set; }

        public Guid type_id { get; set; }

        public DateTime add_date { get; set; }
    }
}
