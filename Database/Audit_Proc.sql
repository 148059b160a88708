-- 审核过程：某步骤上一位审核人的一次审核结果（客户库，TortaVia.NetTrmp.Audit.SQLServerDAL）
IF OBJECT_ID(N'dbo.Audit_Proc', N'U') IS NULL
CREATE TABLE [dbo].[Audit_Proc] (
    [proc_id]      uniqueidentifier NOT NULL PRIMARY KEY,
    [proj_id]      uniqueidentifier NOT NULL,
    [flow_id]      uniqueidentifier NULL,
    [step_id]      uniqueidentifier NULL,
    [step_emp_id]  varchar(20) NULL,
    [step_result]  int NULL,
    [step_note]    nvarchar(1000) NULL,
    [step_time]    datetime NULL
)
GO
