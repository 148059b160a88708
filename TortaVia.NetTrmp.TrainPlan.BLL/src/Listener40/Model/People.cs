/*
 * Holds one user record and converts it to and from ADO.NET rows by column name. DataRowToModel
 * maps one DataRow, DataTableToList applies it to each row in order, and ListToTable builds a
 * fresh DataTable with one column per property. All three mappings list the same eighteen columns,
 * so a new property must be added to each to survive a round trip. CompanyId, Portrait and Photo
 * are plain values here, and nothing in this class loads the related records. The nested enums
 * give sex and user state values with Chinese display text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model
{
  /// <summary>
  /// People  用户表
  /// </summary>
  [Serializable]
  public class People
  {
    #region 构造函数
    /// <summary>
    /// 初始化一个People类的实例
    /// </summary>
    public People()
    {
    }
    #endregion

    #region 模型属性
    /// <summary>
    /// 用户ID(不能手动修改,由程序在添加时操作
    /// </summary>
    public int UserId { get; set; }
    /// <summary>
    /// 登陆名
    /// </summary>
    public string Username { get; set; }
    /// <summary>
    /// 登陆密码
    /// </summary>
    public string Password { get; set; }
    /// <summary>
    /// 用户所属机构ID   关联Company.CompanyId
    /// </summary>
    public int CompanyId { get; set; }
    /// <summary>
    /// 用户真实姓名
    /// </summary>
    public string Realname { get; set; }
    /// <summary>
    /// 身份证号
    /// </summary>
    public string IDCard { get; set; }
    /// <summary>
    /// 性别
    /// </summary>
    public PeopleSexEnum Sex { get; set; }
    /// <summary>
    /// 电话
    /// </summary>
    public string Telephone { get; set; }
    /// <summary>
    /// 邮件
    /// </summary>
    public string Email { get; set; }
    /// <summary>
    /// 民族
    /// </summary>
    public string Nation { get; set; }
    /// <summary>
    /// 文化程序(大专、本科等
    /// </summary>
    public string Degree { get; set; }
    /// <summary>
    /// 参加工作时间
    /// </summary>
    public DateTime? JoinTime { get; set; }
    /// <summary>
    /// 出生时间
    /// </summary>
    public DateTime? BornTime { get; set; }
    /// <summary>
    /// 注册时间(不能手动修改,由程序在添加时操作
    /// </summary>
    public DateTime RegTime { get; set; }
    /// <summary>
    /// 人像ID    关联Resource.ResourceId
    /// </summary>
    public Guid? Portrait { get; set; }
    /// <summary>
    /// 头像ID    关联Resource.ResourceId
    /// </summary>
    public Guid? Photo { get; set; }
    /// <summary>
    /// 备注
    /// </summary>
    public string Info { get; set; }
    /// <summary>
    /// 数据状态:正常时状态,回收站,彻底删除,离职,退校,审核
    /// </summary>
    public PeopleStateEnum State { get; set; }

    #endregion

    #region 转换(Model 转 DataRow 或 DataTable)

    /// <summary>
    /// Generic so that a subclass of People can be built through the same mapping. UserId,
    /// CompanyId, Sex, RegTime and State are read as non-nullable types and throw on DBNull.
    /// JoinTime, BornTime, Portrait, Photo and the string fields read DBNull as null. A column
    /// missing from the row throws ArgumentException.
    /// </summary>
    public static T DataRowToModel<T>(DataRow row) where T : People, new()
    {
      T Moc = new T();
      Moc.UserId = row.Field<int>("UserId");
      Moc.Username = row.Field<string>("Username");
      // Password is copied exactly as stored, with no hashing or decoding in this mapping.
      Moc.Password = row.Field<string>("Password");
      Moc.CompanyId = row.Field<int>("CompanyId");
      Moc.Realname = row.Field<string>("Realname");
      Moc.IDCard = row.Field<string>("IDCard");
      Moc.Sex = row.Field<PeopleSexEnum>("Sex");
      Moc.Telephone = row.Field<string>("Telephone");
      Moc.Email = row.Field<string>("Email");
      Moc.Nation = row.Field<string>("Nation");
      Moc.Degree = row.Field<string>("Degree");
      Moc.JoinTime = row.Field<DateTime?>("JoinTime");
      Moc.BornTime = row.Field<DateTime?>("BornTime");
      Moc.RegTime = row.Field<DateTime>("RegTime");
      Moc.Portrait = row.Field<Guid?>("Portrait");
      Moc.Photo = row.Field<Guid?>("Photo");
      Moc.Info = row.Field<string>("Info");
      Moc.State = row.Field<PeopleStateEnum>("State");
      return Moc;
    }

    /// <summary>
    /// Capacity is preset to the row count and rows are converted in table order. An empty table
    /// gives an empty list, and one failing row aborts the call.
    /// </summary>
    public static List<T> DataTableToList<T>(DataTable dt) where T : People, new()
    {
      var list = new List<T>(dt.Rows.Count);
      for (int i = 0; i < dt.Rows.Count; ++i)
      {
        list.Add(DataRowToModel<T>(dt.Rows[i]));
      }
      return list;
    }

    /// <summary>
    /// Builds a new table on each call with no key or constraints, so repeated UserId or Username
    /// values are accepted. An empty sequence gives a table with columns but no rows.
    /// </summary>
    public static DataTable ListToTable<T>(IEnumerable<T> list) where T : People
    {
      var table = new DataTable();
      table.Columns.Add("UserId", typeof(int));
      table.Columns.Add("Username", typeof(string));
      table.Columns.Add("Password", typeof(string));
      table.Columns.Add("CompanyId", typeof(int));
      table.Columns.Add("Realname", typeof(string));
      table.Columns.Add("IDCard", typeof(string));
      table.Columns.Add("Sex", typeof(PeopleSexEnum));
      table.Columns.Add("Telephone", typeof(string));
      table.Columns.Add("Email", typeof(string));
      table.Columns.Add("Nation", typeof(string));
      table.Columns.Add("Degree", typeof(string));
      // JoinTime, BornTime, Portrait and Photo use non-nullable column types, yet SetField stores
      // a null property as DBNull, so these nullable fields come back through DataRowToModel as
      // null.
      table.Columns.Add("JoinTime", typeof(DateTime));
      table.Columns.Add("BornTime", typeof(DateTime));
      table.Columns.Add("RegTime", typeof(DateTime));
      table.Columns.Add("Portrait", typeof(Guid));
      table.Columns.Add("Photo", typeof(Guid));
      table.Columns.Add("Info", typeof(string));
      table.Columns.Add("State", typeof(PeopleStateEnum));
      foreach (var item in list)
      {
        var row = table.NewRow();
        row.SetField<int>("UserId", item.UserId);
        row.SetField<string>("Username", item.Username);
        row.SetField<string>("Password", item.Password);
        row.SetField<int>("CompanyId", item.CompanyId);
        row.SetField<string>("Realname", item.Realname);
        row.SetField<string>("IDCard", item.IDCard);
        row.SetField<PeopleSexEnum>("Sex", item.Sex);
        row.SetField<string>("Telephone", item.Telephone);
        row.SetField<string>("Email", item.Email);
        row.SetField<string>("Nation", item.Nation);
        row.SetField<string>("Degree", item.Degree);
        row.SetField<DateTime?>("JoinTime", item.JoinTime);
        row.SetField<DateTime?>("BornTime", item.BornTime);
        row.SetField<DateTime>("RegTime", item.RegTime);
        row.SetField<Guid?>("Portrait", item.Portrait);
        row.SetField<Guid?>("Photo", item.Photo);
        row.SetField<string>("Info", item.Info);
        row.SetField<PeopleStateEnum>("State", item.State);
        table.Rows.Add(row);
      }
      return table;
    }

    #endregion
    #region 辅助类
    /// <summary>
    /// 性别
    /// </summary>
    public enum PeopleSexEnum
    {
      /// <summary>
      /// Unknow (0) is the value Sex holds on a new instance whose property is never set.
      /// </summary>
      [Description("未知")]
      Unknow = 0,
      [Description("男")]
      Male = 1,
      [Description("女")]
      Female = 2
    }
    /// <summary>
    /// 用户状态
    /// </summary>
    public enum PeopleStateEnum
    {
      /// <summary>
      /// Both deletion states are negative and Normal is 0; values 1 to 3 are the other non-normal
      /// states listed.
      /// </summary>
      [Description("真实删除")]
      RealDelate = -2,
      [Description("回收站")]
      Delete = -1,
      [Description("正常")]
      Normal = 0,
      [Description("离职")]
      Leave = 1,
      [Description("退休")]
      Retire = 2,
      [Description("未审核")]
      NoAudit = 3
    }
    #endregion
  }
}
