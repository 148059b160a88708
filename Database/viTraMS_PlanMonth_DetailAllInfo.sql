-- 月度计划明细及其发布、增改撤信息视图（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanMonth/DetailAllInfo）
IF OBJECT_ID(N'dbo.viTraMS_PlanMonth_DetailAllInfo', N'V') IS NOT NULL DROP VIEW [dbo].[viTraMS_PlanMonth_DetailAllInfo]
GO
CREATE VIEW [dbo].[viTraMS_PlanMonth_DetailAllInfo] AS
SELECT [PUBLISH].[PublishID], [AMC].[AddModifyCancelId], [AMC].[AddModifyCancelType], [AMC].[AuditState] AS [AMCAuditState], [AMC].[Reason],
    [DETAIL].[PlanMonthDetailId] AS [OldPMDID], [DETAIL].*
FROM [dbo].[tdTraMS_PlanMonthDetail] [DETAIL]
LEFT JOIN [dbo].[tdTraMS_PlanMonthAMCInfo] [AMC] ON [DETAIL].[PlanMonthDetailId] = [AMC].[PlanMonthDetailId] AND [AMC].[DelSign] = 0
LEFT JOIN [dbo].[tdTraMS_PlanMonthPublish] [PUBLISH] ON [DETAIL].[PlanMonthDetailId] = [PUBLISH].[PlanMonthDetailId] AND [PUBLISH].[DelSign] = 0
GO
