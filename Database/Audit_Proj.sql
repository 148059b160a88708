-- 审核项目：业务对象的一次审核，flow_id/step_id 为当前流程与步骤（客户库，TortaVia.NetTrmp.Audit.SQLServerDAL）
IF OBJECT_ID(N'dbo.Audit_Proj', N'U') IS NULL
CREATE TABLE [dbo].[Audit_Proj] (
    [proj_id]      uniqueidentifier NOT NULL PRIMARY KEY,
    [proj_name]    nvarchar(256) NULL,
    [table_name]   varchar(128) NULL,
    [type_id]      uniqueidentifier NULL,
    [flow_id]      uniqueidentifier NULL,
    [step_id]      uniqueidentifier NULL,
    [company_id]   varchar(128) NULL,
    [add_emp_id]   varchar(20) NULL,
    [add_date]     datetime NULL,
    [audit_state]  int NOT NULL DEFAULT 0
)
GO
