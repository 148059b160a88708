-- 月度计划发布 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanMonth/Publish)
IF OBJECT_ID(N'dbo.tdTraMS_PlanMonthPublish', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanMonthPublish] (
    [PublishID]              uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanMonthDetailId]      uniqueidentifier NULL,
    [Creator]                varchar(256) NULL,
    [DelSign]                int NULL,
    [AddTime]                datetime NULL,
    [UpdateTime]             datetime NULL,
    [UpdatePerson]           varchar(256) NULL
)
GO
