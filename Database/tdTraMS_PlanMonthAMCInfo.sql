-- 月度计划增删改撤 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanMonth/AMCInfo)
IF OBJECT_ID(N'dbo.tdTraMS_PlanMonthAMCInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanMonthAMCInfo] (
    [AddModifyCancelId]      uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanMonthDetailId]      uniqueidentifier NULL,
    [AccountNumber]          varchar(256) NULL,
    [Reason]                 nvarchar(max) NULL,
    [AddModifyCancelType]    varchar(256) NULL,
    [Company]                varchar(256) NULL,
    [ApplyNumber]            varchar(256) NULL,
    [AuditState]             int NULL,
    [Creator]                varchar(256) NULL,
    [AddTime]                datetime NULL,
    [DelSign]                int NULL,
    [UpdateTime]             datetime NULL,
    [UpdatePerson]           varchar(256) NULL
)
GO
