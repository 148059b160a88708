-- 培训计划信息表（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Plan/Plan）
IF OBJECT_ID(N'dbo.tdTraMS_Plan', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Plan] (
    [PlanId]           uniqueidentifier NOT NULL PRIMARY KEY,
    [LevelFlowId]      uniqueidentifier NOT NULL,
    [LevelPlanId]      uniqueidentifier NOT NULL,
    [LevelPlan]        nvarchar(64) NULL,
    [MoudleCode]       varchar(32) NULL,
    [YearInfo]         int NOT NULL,
    [CompanyID]        varchar(256) NULL,
    [AccountNumber]    varchar(64) NULL,
    [AuditState]       int NOT NULL,
    [SumPublishState]  int NOT NULL,
    [PublishPerson]    varchar(32) NULL,
    [Creator]          varchar(32) NULL,
    [AddTime]          datetime NOT NULL,
    [UpdateTime]       datetime NULL,
    [UpdatePerson]     varchar(32) NULL,
    [DelSign]          int NOT NULL,
    [PlanYearId]       uniqueidentifier NULL,
    [BusinessType]     varchar(64) NULL,
    [PlanType]         int NULL,
    [PlanSummaryId]    uniqueidentifier NULL,
    [SummaryStage]     varchar(64) NULL,
    [JobTransferType]  varchar(64) NULL,
    [PlanModifyId]     uniqueidentifier NULL
)
GO
