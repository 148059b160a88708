-- 实施期次与学习班期次的关联（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/ReceiveClassData）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_ReceiveClassData', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_ReceiveClassData] (
    [RelationID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpID]               uniqueidentifier NOT NULL,
    [ImpPeriodID]         uniqueidentifier NOT NULL,
    [ImpPeriodNum]        int NOT NULL,
    [StudyClassID]        uniqueidentifier NOT NULL,
    [StudyClassPeriodNum] int NOT NULL
)
GO
