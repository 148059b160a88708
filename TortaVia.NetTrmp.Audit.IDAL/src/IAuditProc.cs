/*
 * Data-access contract for audit-process records, implemented for SQL Server by
 * SQLServerDAL.AuditProc; every method takes the customer token to pick the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.Audit.IDAL
{
    public interface IAuditProc
    {
        List<AuditProc> GetListByProj(string customerToken, Guid projId);
        DataTable GetList(string customerToken, string strWhere);
        DataTable GetStepInfo(string customerToken, Guid projId, Guid flowId, Guid stepId);
    }
}
