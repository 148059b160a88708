-- 方案评估（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingEvaluate）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingEvaluate', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingEvaluate] (
    [TrainingEvaluateId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [EvaluateId] char(10) NULL,
    [Remark] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
