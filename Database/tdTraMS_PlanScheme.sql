-- 年度计划方案（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/PlanScheme）
IF OBJECT_ID(N'dbo.tdTraMS_PlanScheme', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanScheme] (
    [PlanSchemeId]      uniqueidentifier NOT NULL PRIMARY KEY,
    [LevelFlowId]       uniqueidentifier NOT NULL,
    [LevelPlanId]       uniqueidentifier NOT NULL,
    [LevelPlan]         varchar(16)      NULL,
    [MoudleCode]        varchar(32)      NULL,
    [YearInfo]          int              NOT NULL,
    [CompanyID]         varchar(32)      NULL,
    [AuditState]        int              NOT NULL,
    [Creator]           varchar(32)      NULL,
    [AddTime]           datetime         NOT NULL,
    [DelSign]           int              NOT NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(32)      NULL
)
GO
