-- 月度计划 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanMonth/Info)
IF OBJECT_ID(N'dbo.tdTraMS_PlanMonthInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanMonthInfo] (
    [PlanMonthID]            uniqueidentifier NOT NULL PRIMARY KEY,
    [LevelFlowID]            uniqueidentifier NULL,
    [LevelPlanID]            uniqueidentifier NULL,
    [LevelPlan]              varchar(256) NULL,
    [MoudleCode]             varchar(256) NULL,
    [YearInfo]               int NULL,
    [MonthInfo]              int NULL,
    [CompanyID]              varchar(256) NULL,
    [AccountNumber]          varchar(256) NULL,
    [AuditState]             int NULL,
    [SumPublishState]        int NULL,
    [PublishPerson]          nvarchar(max) NULL,
    [Creator]                varchar(256) NULL,
    [AddTime]                datetime NULL,
    [UpdateTime]             datetime NULL,
    [UpdatePerson]           varchar(256) NULL,
    [DelSign]                int NULL
)
GO
