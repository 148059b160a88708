/*
 * Plain data holder for one attribute record: a GUID key, an integer user id and type, and a
 * string value and state, with no behaviour.
 */
using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model
{
    /// <summary>
    /// 归档属性表
    /// </summary>
    public class AttributeModel
    {
        public Guid AttributeId { get; set; }
    
        public int UserId { get; set; }
    
        public int AttributeType { get; set; }
    
        public string AttributeValue { get; set; }
    
        public string State { get; set; }
    }
}
