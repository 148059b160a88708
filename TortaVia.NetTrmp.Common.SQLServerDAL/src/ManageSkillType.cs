/*
 * Keeps a tree of nodes in tdcom_ManageSkillType, where ParentMSId links each row to its parent
 * (NULL for a root) and DeleteSign=1 marks a soft-deleted row that every lookup here skips. Each
 * node also carries an OrderIndex giving its place among its siblings and a colon-separated
 * QueryId path built when it is added. Add derives QueryId, and optionally the next OrderIndex,
 * from the parent's existing rows inside one SQL batch. Delete and Move run batches that shift
 * sibling OrderIndex values so that siblings stay numbered without gaps. Guid.Empty in any parent
 * argument stands for "no parent" and is sent as NULL.
 */
using System;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.Common.IDAL;
using TortaVia.NetTrmp.Common.Model;
using Microsoft.SqlServer.Server;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.DBUtility;


namespace TortaVia.NetTrmp.Common.SQLServerDAL
{
	/// <summary>
	/// 数据访问类:ManageSkillType
	/// </summary>
	public class ManageSkillType:IManageSkillType
	{
		public ManageSkillType()
		{}

		/// <summary>
		/// True only for a row with this id that is not soft-deleted; a row with DeleteSign=1
		/// counts as missing.
		/// </summary>
		public bool Exists(Guid MSId)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from tdcom_ManageSkillType");
			strSql.Append(" where MSId=@MSId and [DeleteSign]=0 ");
			SqlParameter[] parameters = {
					new SqlParameter("@MSId", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = MSId;

			return SqlHelper.Exists(strSql.ToString(),parameters);
		}


		public bool Add(TortaVia.NetTrmp.Common.Model.ManageSkillType model)
        {
            // Keeps the OrderIndex given in the model instead of computing the next free one.
            return Add(model, false);
		}

        public bool Add(TortaVia.NetTrmp.Common.Model.ManageSkillType model, bool bAutoSetOrderIndex)
        {
            StringBuilder strSql = new StringBuilder();
            // QueryId is the parent's QueryId, then ':', then the number of rows already under
            // that parent, soft-deleted ones included. For a parent with QueryId '2:0' and three
            // existing children the new row gets '2:0:3'; a root added after five roots gets '5'.
            // If the parent row is not found or its QueryId is null or empty, the prefix and colon
            // are dropped.
            strSql.Append(@"
declare @QueryId varchar(32)
declare @OrderIndexAuto int
set @QueryId = ''
if @ParentMSId is not null
begin
	select @QueryId = QueryId from tdcom_ManageSkillType where MSId = @ParentMSId
end

if @QueryId is not null and @QueryId != ''
begin
	set @QueryId = @QueryId + ':'
end
else
begin
	set @QueryId = ''
end

set @QueryId = @QueryId + convert(varchar(6),
	(
		select count(*) from tdcom_ManageSkillType where (@ParentMSId is null and ParentMSId is null) or (ParentMSId = @ParentMSId)
	)
)

select 
    @OrderIndexAuto = ISNULL(MAX([OrderIndex]), -1) + 1 
from tdcom_ManageSkillType 
where 
    (
        (@ParentMSId is null and [ParentMSId] is null) or 
        [ParentMSId] = @ParentMSId 
    ) and 
    [DeleteSign]=0
insert into tdcom_ManageSkillType(MSId,MSText,ParentMSId,CountReference,OrderIndex,QueryId,CreateTime,UpdateTime,Creator,DeleteSign)
values (");

            // With the flag set, @OrderIndexAuto replaces model.OrderIndex: one more than the
            // highest OrderIndex among non-deleted siblings, or 0 when there are none, so siblings
            // 0, 1 and 2 give 3. Soft-deleted siblings are ignored here but are counted in
            // QueryId. In both branches the stored CreateTime comes from getdate() on the server.
            if (bAutoSetOrderIndex)
            {
                strSql.Append("@MSId,@MSText,@ParentMSId,@CountReference,@OrderIndexAuto,@QueryId,getdate(),@UpdateTime,@Creator,@DeleteSign)");
            }
            else
            {
                strSql.Append("@MSId,@MSText,@ParentMSId,@CountReference,@OrderIndex,@QueryId,getdate(),@UpdateTime,@Creator,@DeleteSign)");
            }

            // Parameters bind by name, so this array need not follow the column order of the SQL,
            // but the indexed assignments below must match this array.
            SqlParameter[] parameters = {
					new SqlParameter("@MSId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@MSText", SqlDbType.NVarChar,128),
					new SqlParameter("@ParentMSId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@CountReference", SqlDbType.Int,4),
					new SqlParameter("@OrderIndex", SqlDbType.Int,4),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4)};
            parameters[0].Value = model.MSId;
            parameters[1].Value = model.MSText;
            // Guid.Empty is sent as NULL, which makes the new row a root and skips the parent
            // QueryId lookup in the batch.
            if (model.ParentMSId == Guid.Empty)
                parameters[2].Value = DBNull.Value;
            else
                parameters[2].Value = model.ParentMSId;
            parameters[3].Value = model.CountReference;
            parameters[4].Value = model.OrderIndex;
            parameters[5].Value = model.CreateTime;
            if (!model.UpdateTime.HasValue)
                parameters[6].Value = DBNull.Value;
            else
                parameters[6].Value = model.UpdateTime.Value;
            parameters[7].Value = model.Creator;
            parameters[8].Value = model.DeleteSign;

            int rows = SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Every column is overwritten from the model, including ParentMSId, QueryId, CreateTime
        /// and DeleteSign, so the caller must pass the full current model. QueryId is written as
        /// given and is not rebuilt from a new parent, and no sibling OrderIndex values are
        /// shifted; reordering is done by Move.
        /// </summary>
        public bool Update(TortaVia.NetTrmp.Common.Model.ManageSkillType model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update tdcom_ManageSkillType set ");
			strSql.Append("MSText=@MSText,");
			strSql.Append("ParentMSId=@ParentMSId,");
			strSql.Append("CountReference=@CountReference,");
			strSql.Append("OrderIndex=@OrderIndex,");
			strSql.Append("QueryId=@QueryId,");
			strSql.Append("CreateTime=@CreateTime,");
			strSql.Append("UpdateTime=@UpdateTime,");
			strSql.Append("Creator=@Creator,");
			strSql.Append("DeleteSign=@DeleteSign");
			strSql.Append(" where MSId=@MSId ");
			// In this array @MSId sits near the end, so the indexes below differ from those in
			// Add.
			SqlParameter[] parameters = {
					new SqlParameter("@MSText", SqlDbType.NVarChar,128),
					new SqlParameter("@ParentMSId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@CountReference", SqlDbType.Int,4),
					new SqlParameter("@OrderIndex", SqlDbType.Int,4),
					new SqlParameter("@CreateTime", SqlDbType.DateTime),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@DeleteSign", SqlDbType.Int,4),
					new SqlParameter("@MSId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@QueryId", SqlDbType.VarChar,32)};
			parameters[0].Value = model.MSText;
			// Guid.Empty stores NULL, making the node a root.
			if (model.ParentMSId == Guid.Empty)
				parameters[1].Value = DBNull.Value;
			else
				parameters[1].Value = model.ParentMSId;
			parameters[2].Value = model.CountReference;
			parameters[3].Value = model.OrderIndex;
			parameters[4].Value = model.CreateTime;
            if (!model.UpdateTime.HasValue)
                parameters[5].Value = DBNull.Value;
            else
                parameters[5].Value = model.UpdateTime.Value;
            parameters[6].Value = model.Creator;
			parameters[7].Value = model.DeleteSign;
			parameters[8].Value = model.MSId;
			parameters[9].Value = model.QueryId;

            int rows = SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}

		public bool Delete(Guid MSId)
		{
            // The parent and OrderIndex are read only from a non-deleted row; then the row is
            // flagged deleted and each later non-deleted sibling moves down one place to close the
            // gap, so deleting index 1 of siblings 0, 1, 2, 3 turns 2 and 3 into 1 and 2. When the
            // row is missing or already deleted, @OrderIndex stays null, the comparison matches
            // nothing and no sibling moves. Children of the deleted node are not touched.
            string strSql = @"
declare @PId uniqueidentifier
declare @OrderIndex int

select @PId = tdcom_ManageSkillType.ParentMSId, @OrderIndex = tdcom_ManageSkillType.OrderIndex from tdcom_ManageSkillType where MSId = @MSId and [DeleteSign]=0
update tdcom_ManageSkillType set [DeleteSign]=1, [UpdateTime]=getdate() where MSId=@MSId 

update tdcom_ManageSkillType set [OrderIndex]=[OrderIndex] - 1, [UpdateTime]=getdate() where ((@PId is null and [ParentMSId] is null) or [ParentMSId]=@PId) and OrderIndex > @OrderIndex and [DeleteSign]=0
";

			SqlParameter[] parameters = {
					new SqlParameter("@MSId", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = MSId;

            // The soft-delete update has no DeleteSign filter, so it also touches an id that is
            // already deleted.
            int rows = SqlHelper.ExecuteNonQuery(strSql, parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}

		/// <summary>
		/// Returns null when the id is missing or soft-deleted.
		/// </summary>
		public TortaVia.NetTrmp.Common.Model.ManageSkillType GetModel(Guid MSId)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 MSId,MSText,ParentMSId,CountReference,OrderIndex,QueryId,CreateTime,UpdateTime,Creator,DeleteSign from tdcom_ManageSkillType ");
			strSql.Append(" where MSId=@MSId and [DeleteSign]=0 ");
			SqlParameter[] parameters = {
					new SqlParameter("@MSId", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = MSId;

			TortaVia.NetTrmp.Common.Model.ManageSkillType model=new TortaVia.NetTrmp.Common.Model.ManageSkillType();
            DataTable dataTb = SqlHelper.ExecuteDataTable(strSql.ToString(), parameters);
			if(dataTb.Rows.Count>0)
			{
				#region FillModel

				// DBNull turns into an empty string through ToString, so null columns are skipped
				// and keep the model's default values; other values are parsed back from their
				// string form.
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["MSId"].ToString()))
				{
					model.MSId= new Guid(dataTb.Rows[0]["MSId"].ToString());
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["MSText"].ToString()))
				{
					model.MSText=dataTb.Rows[0]["MSText"].ToString();
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["ParentMSId"].ToString()))
				{
					model.ParentMSId= new Guid(dataTb.Rows[0]["ParentMSId"].ToString());
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["CountReference"].ToString()))
				{
					model.CountReference=int.Parse(dataTb.Rows[0]["CountReference"].ToString());
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["OrderIndex"].ToString()))
				{
					model.OrderIndex=int.Parse(dataTb.Rows[0]["OrderIndex"].ToString());
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["CreateTime"].ToString()))
				{
					model.CreateTime=DateTime.Parse(dataTb.Rows[0]["CreateTime"].ToString());
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["UpdateTime"].ToString()))
				{
					model.UpdateTime=DateTime.Parse(dataTb.Rows[0]["UpdateTime"].ToString());
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["Creator"].ToString()))
				{
					model.Creator=dataTb.Rows[0]["Creator"].ToString();
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["DeleteSign"].ToString()))
				{
					model.DeleteSign=int.Parse(dataTb.Rows[0]["DeleteSign"].ToString());
				}
				if(!string.IsNullOrEmpty(dataTb.Rows[0]["QueryId"].ToString()))
				{
					model.QueryId = dataTb.Rows[0]["QueryId"].ToString();
				}
				#endregion FillModel
				return model;
			}
			else
			{
				return null;
			}
		}
        /// <summary>
        /// Finds a non-deleted node by exact MSText among the children of parentMSId, with
        /// Guid.Empty meaning the roots. There is no order by, so if several siblings share the
        /// text, which one top 1 returns is not fixed.
        /// </summary>
        public TortaVia.NetTrmp.Common.Model.ManageSkillType GetModel(string mstext, Guid parentMSId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 MSId,MSText,ParentMSId,CountReference,OrderIndex,QueryId,CreateTime,UpdateTime,Creator,DeleteSign from tdcom_ManageSkillType ");
            strSql.Append(" where [DeleteSign]=0 and MSText=@MSText and ( (@ParentMSId is null and ParentMSId is null) or ParentMSId=@ParentMSId )");
            SqlParameter[] parameters = {
					new SqlParameter("@MSText", SqlDbType.NVarChar,128),
					new SqlParameter("@ParentMSId", SqlDbType.UniqueIdentifier)};
            parameters[0].Value = mstext;
            if (parentMSId == Guid.Empty)
                parameters[1].Value = DBNull.Value;
            else
                parameters[1].Value = parentMSId;

            // The row is mapped the same way as in GetModel(Guid), and null is returned when
            // nothing matches.
            TortaVia.NetTrmp.Common.Model.ManageSkillType model = new TortaVia.NetTrmp.Common.Model.ManageSkillType();
            DataTable dataTb = SqlHelper.ExecuteDataTable(strSql.ToString(), parameters);
            if (dataTb.Rows.Count > 0)
            {
                #region FillModel

                if (!string.IsNullOrEmpty(dataTb.Rows[0]["MSId"].ToString()))
                {
                    model.MSId = new Guid(dataTb.Rows[0]["MSId"].ToString());
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["MSText"].ToString()))
                {
                    model.MSText = dataTb.Rows[0]["MSText"].ToString();
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["ParentMSId"].ToString()))
                {
                    model.ParentMSId = new Guid(dataTb.Rows[0]["ParentMSId"].ToString());
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["CountReference"].ToString()))
                {
                    model.CountReference = int.Parse(dataTb.Rows[0]["CountReference"].ToString());
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["OrderIndex"].ToString()))
                {
                    model.OrderIndex = int.Parse(dataTb.Rows[0]["OrderIndex"].ToString());
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["CreateTime"].ToString()))
                {
                    model.CreateTime = DateTime.Parse(dataTb.Rows[0]["CreateTime"].ToString());
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["UpdateTime"].ToString()))
                {
                    model.UpdateTime = DateTime.Parse(dataTb.Rows[0]["UpdateTime"].ToString());
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["Creator"].ToString()))
                {
                    model.Creator = dataTb.Rows[0]["Creator"].ToString();
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["DeleteSign"].ToString()))
                {
                    model.DeleteSign = int.Parse(dataTb.Rows[0]["DeleteSign"].ToString());
                }
                if (!string.IsNullOrEmpty(dataTb.Rows[0]["QueryId"].ToString()))
                {
                    model.QueryId = dataTb.Rows[0]["QueryId"].ToString();
                }
                #endregion FillModel
                return model;
            }
            else
            {
                return null;
            }
        }
       /// <summary>
       /// 通过父ID获取对应的父节点的类型表
       /// </summary>
       /// <param name="gParentId">父ID</param>
       /// <returns>对应的类型表</returns>
        public DataTable GetListByParentId(Guid gParentId)
        {
            // CountSub counts every row whose ParentMSId is this node, soft-deleted ones included,
            // while the outer query returns only non-deleted children. Guid.Empty lists the roots,
            // and rows are sorted by OrderIndex with MSText breaking ties.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select MSId,MSText,ParentMSId,CountReference,OrderIndex,QueryId,CreateTime,UpdateTime,Creator,DeleteSign,(select count(*) from tdcom_ManageSkillType MSTypeInner where MSTypeInner.ParentMSId = MSTypeOuter.MSId) as 'CountSub' from tdcom_ManageSkillType MSTypeOuter ");
            strSql.Append(" where ( (@ParentMSId is null and ParentMSId is null) or ParentMSId=@ParentMSId) and [DeleteSign]=0  ");
            strSql.Append(" order by OrderIndex asc, MSText asc");
            SqlParameter[] parameters = {
					new SqlParameter("@ParentMSId", SqlDbType.UniqueIdentifier)};
            if (gParentId == Guid.Empty)
                parameters[0].Value = DBNull.Value;
            else
                parameters[0].Value = gParentId;
            return SqlHelper.ExecuteDataTable(strSql.ToString(),parameters);
        }
        /// <summary>
        /// 移动调整总工项的显示顺序，此方法完成 1 总工项在数据库中的显示顺序 的更改，和  2  受影响序号的重新调整两项操作。
        /// </summary>
        /// <param name="msId">要移动的总工项的Id</param>
        /// <param name="idxSrc">移动之前的序号</param>
        /// <param name="idxTarget">移动之后的序号</param>
        /// <returns>是否移动成功</returns>
        public bool Move(Guid msId, int idxSrc, int idxTarget)
        {
            // idxSrc must be the node's current OrderIndex: the node's own row lies outside each
            // shifted range, so only its siblings move before the node is set to idxTarget. The
            // parent is looked up without a DeleteSign filter.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"
declare @PId uniqueidentifier
set @PId = (
    select tdcom_ManageSkillType.ParentMSId from tdcom_ManageSkillType where MSId = @MSId
)
");
            // Moving up, for example from 4 to 1: siblings at 1, 2 and 3 shift to 2, 3 and 4,
            // freeing place 1.
            if (idxSrc > idxTarget)
            {
                strSql.AppendFormat(@"
update tdcom_ManageSkillType
    set [OrderIndex]=[OrderIndex]+1, [UpdateTime]=getdate()
where 
    [DeleteSign] = 0 and
    [OrderIndex] >= {0} and 
    [OrderIndex] < {1} and (
        (@PId is null and tdcom_ManageSkillType.[ParentMSId] is null) or 
        ParentMSId = @PId
    )
", idxTarget, idxSrc);
            }
            else
            {
                // Moving down, for example from 1 to 4: siblings at 2, 3 and 4 shift to 1, 2 and
                // 3, freeing place 4. When idxSrc equals idxTarget the range is empty and only the
                // node's UpdateTime changes.
                strSql.AppendFormat(@"
update tdcom_ManageSkillType
    set [OrderIndex]=[OrderIndex]-1, [UpdateTime]=getdate()
where 
    [DeleteSign] = 0 and
    [OrderIndex] > {0} and 
    [OrderIndex] <= {1} and (
        (@PId is null and tdcom_ManageSkillType.[ParentMSId] is null) or 
        ParentMSId = @PId
    )
", idxSrc, idxTarget);
            }
            // Runs after the shift so the freed place is taken last. Both indexes are ints
            // formatted into the text, so they can add only digits and a minus sign.
            strSql.AppendFormat(@"
update tdcom_ManageSkillType set [OrderIndex]={0}, [UpdateTime]=getdate() where MSId = @MSId
", idxTarget);

			SqlParameter[] parameters = {
					new SqlParameter("@MSId", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = msId;

            return SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }
    }
}
