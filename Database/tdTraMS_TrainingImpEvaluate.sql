-- 培训班评估（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainingImpEvaluate）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingImpEvaluate', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingImpEvaluate] (
    [TrainEvaluateId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainImpId]      uniqueidentifier NOT NULL,
    [EvaluateId]      uniqueidentifier NULL,
    [Remark]          nvarchar(256) NULL,
    [Creator]         varchar(32) NULL,
    [AddTime]         datetime NOT NULL,
    [UpdatePerson]    varchar(32) NULL,
    [UpdateTime]      datetime NULL,
    [DelSign]         int NOT NULL
)
GO
