-- 年度计划明细的发布（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/PlanYearPublish）
IF OBJECT_ID(N'dbo.tdTraMS_PlanYearPublish', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanYearPublish] (
    [PlanYearPublishId] uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanYearDetailId]  uniqueidentifier NOT NULL,
    [Creator]           varchar(32)      NULL,
    [DelSign]           int              NOT NULL,
    [AddTime]           datetime         NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(32)      NULL
)
GO
