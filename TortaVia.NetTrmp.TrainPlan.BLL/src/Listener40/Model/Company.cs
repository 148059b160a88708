/*
 * Holds one organization record and converts it to and from ADO.NET rows by column name.
 * DataRowToModel maps a single DataRow, DataTableToList applies it to every row in table order,
 * and ListToTable builds a fresh DataTable whose columns carry the same names. A property added to
 * the class must be added to all three mappings to survive a round trip. LValue and RValue are
 * carried through unchanged, and nothing here computes them. The nested enums supply the company
 * type and data state values, each with Chinese display text in a Description attribute.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model
{
  /// <summary>
  /// Company  系统机构表
  /// </summary>
  [Serializable]
  public class Company
  {
    #region 构造函数
    /// <summary>
    /// 初始化一个Company类的实例
    /// </summary>
    public Company()
    {
    }
    #endregion

    #region 模型属性
    /// <summary>
    /// 公司机构ID(不能修改,由程序控制在操作
    /// </summary>
    public int CompanyId { get; set; }
    /// <summary>
    /// 公司名字
    /// </summary>
    public string CompanyName { get; set; }
    /// <summary>
    /// 父ID
    /// </summary>
    public int? Parent { get; set; }
    /// <summary>
    /// 公司类型
    /// </summary>
    public CompanyTypeEnum? CompanyType { get; set; }
    /// <summary>
    /// LValue(不能修改
    /// </summary>
    public int LValue { get; set; }
    /// <summary>
    /// RValue(不能修改
    /// </summary>
    public int RValue { get; set; }
    /// <summary>
    /// 排序
    /// </summary>
    public int OrderIndex { get; set; }
    /// <summary>
    /// 关联ID 
    /// </summary>
    public string LinkId { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// 数据状态
    /// </summary>
    public StateEnum State { get; set; }

    #endregion

    #region 转换(Model 转 DataRow 或 DataTable)

    /// <summary>
    /// Generic so that a subclass of Company can be built and filled through the same mapping.
    /// Field&lt;int&gt; and Field&lt;StateEnum&gt; throw on DBNull, so CompanyId, LValue, RValue,
    /// OrderIndex and State must hold values, while a DBNull Parent or CompanyType becomes null. A
    /// column name missing from the row throws ArgumentException.
    /// </summary>
    public static T DataRowToModel<T>(DataRow row) where T : Company, new()
    {
      T Moc = new T();
      Moc.CompanyId = row.Field<int>("CompanyId");
      Moc.CompanyName = row.Field<string>("CompanyName");
      Moc.Parent = row.Field<int?>("Parent");
      Moc.CompanyType = row.Field<CompanyTypeEnum?>("CompanyType");
      Moc.LValue = row.Field<int>("LValue");
      Moc.RValue = row.Field<int>("RValue");
      Moc.OrderIndex = row.Field<int>("OrderIndex");
      Moc.LinkId = row.Field<string>("LinkId");
      Moc.Description = row.Field<string>("Description");
      Moc.State = row.Field<StateEnum>("State");
      return Moc;
    }

    /// <summary>
    /// Preallocates the list at the row count and converts rows in table order. An empty table
    /// yields an empty list, and any row that fails in DataRowToModel aborts the whole call.
    /// </summary>
    public static List<T> DataTableToList<T>(DataTable dt) where T : Company, new()
    {
      var list = new List<T>(dt.Rows.Count);
      for (int i = 0; i < dt.Rows.Count; ++i)
      {
        list.Add(DataRowToModel<T>(dt.Rows[i]));
      }
      return list;
    }

    /// <summary>
    /// Columns are declared with the underlying non-nullable types, but SetField writes a null
    /// Parent or CompanyType as DBNull, which DataRowToModel reads back as null. The table gets no
    /// key or constraints, so duplicate CompanyId values are accepted, and an empty sequence yields
    /// a table with columns but no rows.
    /// </summary>
    public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Company
    {
      var table = new DataTable();
      table.Columns.Add("CompanyId", typeof(int));
      table.Columns.Add("CompanyName", typeof(string));
      table.Columns.Add("Parent", typeof(int));
      table.Columns.Add("CompanyType", typeof(CompanyTypeEnum));
      table.Columns.Add("LValue", typeof(int));
      table.Columns.Add("RValue", typeof(int));
      table.Columns.Add("OrderIndex", typeof(int));
      table.Columns.Add("LinkId", typeof(string));
      table.Columns.Add("Description", typeof(string));
      table.Columns.Add("State", typeof(StateEnum));
      foreach (var item in list)
      {
        var row = table.NewRow();
        row.SetField<int>("CompanyId", item.CompanyId);
        row.SetField<string>("CompanyName", item.CompanyName);
        row.SetField<int?>("Parent", item.Parent);
        row.SetField<CompanyTypeEnum?>("CompanyType", item.CompanyType);
        row.SetField<int>("LValue", item.LValue);
        row.SetField<int>("RValue", item.RValue);
        row.SetField<int>("OrderIndex", item.OrderIndex);
        row.SetField<string>("LinkId", item.LinkId);
        row.SetField<string>("Description", item.Description);
        row.SetField<StateEnum>("State", item.State);
        table.Rows.Add(row);
      }
      return table;
    }

    #endregion
    #region 辅助类

    /// <summary>
    /// 机构类型  
    /// </summary>
    public enum CompanyTypeEnum
    {
      /// <summary>
      /// Values 0 to 7 are what CompanyType holds, and the Description text is the display label.
      /// </summary>
      [Description("根机构")]
      Root = 0,
      [Description("集团公司")]
      Group = 1,
      [Description("有限公司")]
      LimitCompany = 2,
      [Description("分公司")]
      BrachCompany = 3,
      [Description("运行部")]
      Operation = 4,
      [Description("工厂")]
      Factory = 5,
      [Description("机关")]
      Office = 6,
      [Description("院校")]
      School = 7
    }

    /// <summary>
    /// 数据状态
    /// </summary>
    public enum StateEnum
    {
      /// <summary>
      /// Both deletion states are negative, Normal is 0, and the positive values are the other
      /// non-normal states.
      /// </summary>
      [Description("数据删除")]
      RealDelete = -2,
      [Description("回收站中")]
      Delete = -1,
      [Description("正常状态")]
      Normal = 0,
      [Description("失效")]
      InValid = 1,
      [Description("需要审核")]
      OnAudit = 2
    }

    #endregion
  }
}
