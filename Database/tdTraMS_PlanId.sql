-- 计划单（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Plan/PlanId）
IF OBJECT_ID(N'dbo.tdTraMS_PlanId', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanId] (
    [PlanYearId]       uniqueidentifier NOT NULL PRIMARY KEY,
    [MoudleCode]       varchar(32) NULL,
    [YearInfo]         int NOT NULL,
    [CompanyID]        varchar(256) NULL,
    [Creator]          varchar(32) NULL,
    [AuditState]       int NOT NULL,
    [SumPublishState]  int NOT NULL,
    [AddTime]          datetime NOT NULL,
    [UpdateTime]       datetime NULL,
    [UpdatePerson]     varchar(32) NULL,
    [DelSign]          int NOT NULL,
    [LevelPlan]        varchar(16) NULL,
    [LevelPlanId]      uniqueidentifier NULL,
    [LevelFlowId]      uniqueidentifier NULL
)
GO
