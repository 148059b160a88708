-- 审核步骤的动作（客户库，TortaVia.NetTrmp.Audit.SQLServerDAL）
IF OBJECT_ID(N'dbo.Audit_Action', N'U') IS NULL
CREATE TABLE [dbo].[Audit_Action] (
    [action_id]    uniqueidentifier NOT NULL PRIMARY KEY,
    [action_name]  nvarchar(64) NULL
)
GO
