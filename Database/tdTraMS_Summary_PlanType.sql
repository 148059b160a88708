-- 培训总结的计划类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainingSummary/PlanType）
IF OBJECT_ID(N'dbo.tdTraMS_Summary_PlanType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Summary_PlanType] (
    [PlanTypeId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanTypeName]  nvarchar(128)    NULL,
    [OrderNum]      int              NOT NULL,
    [YearInfo]      int              NOT NULL,
    [Creator]       nvarchar(64)     NULL,
    [AddTime]       datetime         NOT NULL,
    [UpdatePerson]  nvarchar(64)     NULL,
    [UpdateTime]    datetime         NULL,
    [DelSign]       int              NOT NULL
)
GO
