-- 年度计划发布（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Plan/PlanPublish）
IF OBJECT_ID(N'dbo.tdTraMS_PlanPublish', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanPublish] (
    [ID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [YearInfo]    int NULL,
    [AuditState]  int NULL,
    [Creator]     varchar(32) NULL,
    [CreateTime]  datetime NULL,
    [UpdateUser]  varchar(32) NULL,
    [UpdateTime]  datetime NULL,
    [DelSign]     int NULL
)
GO
