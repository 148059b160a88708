-- 方案编制人（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingPreparedBy）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingPreparedBy', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingPreparedBy] (
    [PreparedById] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [IsComplete] int NOT NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL,
    [ViewFormId] uniqueidentifier NOT NULL,
    [EditFormId] uniqueidentifier NOT NULL,
    [ExtendData] xml NULL
)
GO
