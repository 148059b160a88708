-- 计划调整记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Plan/PlanModify）
IF OBJECT_ID(N'dbo.tdTraMS_PlanModify', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanModify] (
    [PlanModifyId]  uniqueidentifier NOT NULL PRIMARY KEY,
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
    [PlanType]      int NULL
)
GO
