/*
 * Contract for reading an audit type's flow steps for one year.
 */
using System;
using System.Data;

namespace TortaVia.NetTrmp.Audit.IDAL
{
    public interface IAuditTypeInfo
    {
        DataTable GetAuditStepByType(string customerToken, Guid typeId, int yearInfo);
    }
}
