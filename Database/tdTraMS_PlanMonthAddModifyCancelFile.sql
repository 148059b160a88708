-- 月度计划增删改撤附件 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanMonth/AMCFile)
IF OBJECT_ID(N'dbo.tdTraMS_PlanMonthAddModifyCancelFile', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanMonthAddModifyCancelFile] (
    [AddModifyCancelFileId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [AddModifyCancelId]      uniqueidentifier NULL,
    [FileName]               nvarchar(max) NULL,
    [FilePath]               uniqueidentifier NULL
)
GO
