-- 审核流程：某审核类型某年度的流程（客户库，TortaVia.NetTrmp.Audit.SQLServerDAL）
IF OBJECT_ID(N'dbo.Audit_Flow', N'U') IS NULL
CREATE TABLE [dbo].[Audit_Flow] (
    [flow_id]    uniqueidentifier NOT NULL PRIMARY KEY,
    [type_id]    uniqueidentifier NOT NULL,
    [year_info]  int NOT NULL
)
GO
