-- 年度计划（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/PlanYear）
IF OBJECT_ID(N'dbo.tdTraMS_PlanYear', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanYear] (
    [PlanYearId]       uniqueidentifier NOT NULL PRIMARY KEY,
    [LevelFlowId]      uniqueidentifier NOT NULL,
    [LevelPlanId]      uniqueidentifier NOT NULL,
    [LevelPlan]        varchar(64)      NULL,
    [MoudleCode]       varchar(16)      NULL,
    [YearInfo]         int              NOT NULL,
    [CompanyID]        varchar(256)     NULL,
    [AccountNumber]    varchar(64)      NULL,
    [AuditState]       int              NOT NULL,
    [SumPublishState]  int              NOT NULL,
    [PublishPerson]    varchar(32)      NULL,
    [Creator]          varchar(32)      NULL,
    [AddTime]          datetime         NOT NULL,
    [UpdateTime]       datetime         NULL,
    [UpdatePerson]     varchar(32)      NULL,
    [DelSign]          int              NOT NULL
)
GO
