/*
 * Defines data access for ApplicationNew records, referred to through the ApplicationNewModel
 * alias. It has an existence check, add, update, delete, a paged generic search and a DataTable
 * listing driven by free text and a time window.
 */
using System.Data;
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using ApplicationNewModel = TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom
{
    /// <summary>
    /// 数据访问接口:ApplicationNew
    /// </summary>
    public interface IApplicationNew
    {
        /// <summary>
        /// Both Exists and Delete take the required ApplicationNewID plus an optional
        /// ApplicationID. Keep their parameter lists in step.
        /// </summary>
        bool Exists(string customerToken,Guid ApplicationNewID,Guid? ApplicationID);
        bool Add(string customerToken,ApplicationNewModel model);
        bool Update(string customerToken,ApplicationNewModel model);
        bool Delete(string customerToken,Guid ApplicationNewID,Guid? ApplicationID);
        /// <summary>
        /// ApplicanttId and ApplicanttName are used exactly as named. The long run of adjacent
        /// string filters makes the parameter order fragile for positional callers.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? ApplicationNewID, string ApplicationNewName, Guid? ApplicationID, string ApplicanttId, string ApplicanttName, string Company, string CompanyName, string Phone, string Remark, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, int? DeleteSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : ApplicationNewModel, new();
        /// <summary>
        /// startTime and stopTime are both nullable. The result is a DataTable rather than typed
        /// models.
        /// </summary>
        DataTable ApplicationNewData(string customerToken, string searchText, DateTime? startTime, DateTime? stopTime, Guid? roomTypeId, int? deleteSign,string creator,int? auditState, PageInfo pageInfo);
    }
}
