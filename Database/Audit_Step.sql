-- 审核流程的步骤（客户库，TortaVia.NetTrmp.Audit.SQLServerDAL）
IF OBJECT_ID(N'dbo.Audit_Step', N'U') IS NULL
CREATE TABLE [dbo].[Audit_Step] (
    [step_id]     uniqueidentifier NOT NULL PRIMARY KEY,
    [flow_id]     uniqueidentifier NOT NULL,
    [action_id]   uniqueidentifier NULL,
    [step_order]  int NOT NULL DEFAULT 0
)
GO
