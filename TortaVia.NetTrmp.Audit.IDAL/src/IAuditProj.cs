/*
 * Contract for loading one audit project by ID from a customer's database.
 */
using System;
using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.Audit.IDAL
{
    public interface IAuditProj
    {
        AuditProj GetModel(string customerToken, Guid projId);
    }
}
