-- 年度计划明细的计划时间段（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/PlanYearTimes）
IF OBJECT_ID(N'dbo.tdTraMS_PlanYearTimes', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanYearTimes] (
    [PlanYearTimeId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanYearDetailId]  uniqueidentifier NOT NULL,
    [StartTime]         datetime NULL,
    [EndTime]           datetime NULL
)
GO
