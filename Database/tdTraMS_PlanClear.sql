-- 计划撤销记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Plan/PlanClear）
IF OBJECT_ID(N'dbo.tdTraMS_PlanClear', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanClear] (
    [PlanClearId]   uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanDetailId]  uniqueidentifier NOT NULL,
    [Reason]        nvarchar(1024) NULL,
    [AuditState]    int NOT NULL,
    [Creator]       varchar(32) NULL,
    [AddTime]       datetime NOT NULL,
    [DelSign]       int NOT NULL,
    [UpdateTime]    datetime NULL,
    [UpdatePerson]  varchar(32) NULL,
    [BusinessType]  nvarchar(64) NULL,
    [LevelPlanId]   uniqueidentifier NULL,
    [PlanType]      int NULL,
    [PlanModifyId]  uniqueidentifier NULL
)
GO
