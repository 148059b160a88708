/*
 * Reads and writes rows of tdTraMS_TrainTypeDetail in the database picked by a customer token.
 * Each call runs one parameterized statement through DBConnection's helper. Add and Update share
 * GetModelPara, and Search builds its WHERE clause, then pages the query and maps the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common
{
    /// <summary>
    /// 数据访问类:培训类型明细[tdTraMS_TrainTypeDetail]
    /// </summary>
    public class TrainTypeDetail : TortaVia.NetTrmp.TrainPlan.IDAL.Common.ITrainTypeDetail
    {
        static SqlParameter P(string name, SqlDbType type, object value) => new SqlParameter(name, type) { Value = value ?? DBNull.Value };

        /// <summary>
        /// Supplies the four @ names that both the insert and the update use; a column change must
        /// be made here and in both SQL strings.
        /// </summary>
        static SqlParameter[] GetModelPara(Model.Common.TrainTypeDetail model) => new[] {
            P("@ID", SqlDbType.UniqueIdentifier, model.ID),
            P("@TypeID", SqlDbType.UniqueIdentifier, model.TypeID),
            P("@Name", SqlDbType.NVarChar, model.Name),
            P("@OrderNum", SqlDbType.Int, model.OrderNum)
        };

        public bool Exists(string customerToken, Guid ID)
        {
            object n = DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select count(1) from [tdTraMS_TrainTypeDetail] where [ID]=@ID", new[] { P("@ID", SqlDbType.UniqueIdentifier, ID) }, CommandType.Text);
            return Convert.ToInt32(n) > 0;
        }

        public bool Add(string customerToken, Model.Common.TrainTypeDetail model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("insert into [tdTraMS_TrainTypeDetail]([ID],[TypeID],[Name],[OrderNum]) values (@ID,@TypeID,@Name,@OrderNum)", GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, Model.Common.TrainTypeDetail model)
        {
            // TypeID, Name and OrderNum are all overwritten; returns false when no row has
            // model.ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("update [tdTraMS_TrainTypeDetail] set [TypeID]=@TypeID,[Name]=@Name,[OrderNum]=@OrderNum where [ID]=@ID", GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid ID)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("delete from [tdTraMS_TrainTypeDetail] where [ID]=@ID", new[] { P("@ID", SqlDbType.UniqueIdentifier, ID) }, CommandType.Text) > 0;
        }

        /// <summary>
        /// Ordered by OrderNum; ID, TypeID and Name filter when not null, OrderNum when its flag is set.
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, Guid? TypeID, string Name, bool IsSearchOrderNum, int? OrderNum, PageInfo pageInfo) where T : Model.Common.TrainTypeDetail, new()
        {
            StringBuilder strSql = new StringBuilder("select * from [tdTraMS_TrainTypeDetail] where 1=1 ");
            List<SqlParameter> ps = new List<SqlParameter>();
            // ID, TypeID and Name are skipped when null, so they cannot search for a stored NULL.
            // Name uses like with no added wildcards: "A%" matches names starting with A, and an
            // empty string matches only empty names.
            if (ID != null) { strSql.Append(" and [ID]=@ID "); ps.Add(P("@ID", SqlDbType.UniqueIdentifier, ID)); }
            if (TypeID != null) { strSql.Append(" and [TypeID]=@TypeID "); ps.Add(P("@TypeID", SqlDbType.UniqueIdentifier, TypeID)); }
            if (Name != null) { strSql.Append(" and [Name] like @Name "); ps.Add(P("@Name", SqlDbType.NVarChar, Name)); }
            // Only OrderNum has a separate flag; setting it with OrderNum null selects rows whose
            // OrderNum is NULL.
            if (IsSearchOrderNum)
            {
                if (OrderNum == null) strSql.Append(" and [OrderNum] is null ");
                else { strSql.Append(" and [OrderNum]=@OrderNum "); ps.Add(P("@OrderNum", SqlDbType.Int, OrderNum)); }
            }
            // This method adds the OrderNum sort only when pageInfo is null; a paged call gets no
            // order by from here.
            if (pageInfo == null) strSql.Append(" order by [OrderNum] ");
            SqlParameter[] param = ps.ToArray();
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
            // The parameter array used to build sql is passed again here, so its names must match
            // those appended above.
            return Model.Common.TrainTypeDetail.DataTableToArray<T>(DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text));
        }
    }
}
