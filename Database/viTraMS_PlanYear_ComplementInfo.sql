-- 已发布年度计划明细及其月度计划、增改撤、实施和清除信息视图（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/ComplementInfo）
IF OBJECT_ID(N'dbo.viTraMS_PlanYear_ComplementInfo', N'V') IS NOT NULL DROP VIEW [dbo].[viTraMS_PlanYear_ComplementInfo]
GO
CREATE VIEW [dbo].[viTraMS_PlanYear_ComplementInfo] AS
SELECT [PYD].[PlanYearDetailId], [PYD].[YearInfo], [PYD].[LevelPlan], [PYD].[CompanyType], [PYD].[ClassName], [PYD].[ClassCode], [PYD].[Trainee],
    [PYD].[CountTerm] AS [PYTerm], [PYD].[CountClassHour] AS [PYHour], [PYD].[MaxCountTrainee] AS [PYTraineeCount], [PYD].[HostUnitId] AS [HostUnitID], [PYD].[ExtendData],
    [PMD].[PlanMonthDetailId], [PMD].[CountTerm] AS [PMTerm], [PMD].[CountClassHour] AS [PMHour], [PMD].[MaxCountTrainee] AS [PMTraineeCount],
    [PMD].[AuditState] AS [PMAuditState], [PMD].[MonthInfo],
    [AMC].[AddModifyCancelId], [AMC].[AddModifyCancelType], [AMC].[AuditState] AS [AMCAuditState],
    [IMP].[ImpId] AS [ImpID], [IMP].[AuditState] AS [IMPAuditState],
    [CLR].[PlanYearClearId], [CLR].[AuditState] AS [CLRAuditState]
FROM [dbo].[tdTraMS_PlanYearDetail] [PYD]
LEFT JOIN [dbo].[tdTraMS_PlanMonthDetail] [PMD] ON [PMD].[PlanYearDetailId] = [PYD].[PlanYearDetailId] AND [PMD].[DelSign] = 0
LEFT JOIN [dbo].[tdTraMS_PlanMonthAMCInfo] [AMC] ON [AMC].[PlanMonthDetailId] = [PMD].[PlanMonthDetailId] AND [AMC].[DelSign] = 0
LEFT JOIN [dbo].[tdTraMS_Implement_Info] [IMP] ON [IMP].[PMID] = [PMD].[PlanMonthDetailId] AND [IMP].[DeleteSign] = 0
LEFT JOIN [dbo].[tdTraMS_PlanYearClear] [CLR] ON [CLR].[PlanYearDetailId] = [PYD].[PlanYearDetailId] AND [CLR].[DelSign] = 0
WHERE [PYD].[DelSign] = 0
    AND EXISTS (SELECT 1 FROM [dbo].[tdTraMS_PlanYearPublish] [PUB] WHERE [PUB].[PlanYearDetailId] = [PYD].[PlanYearDetailId] AND [PUB].[DelSign] = 0)
GO
