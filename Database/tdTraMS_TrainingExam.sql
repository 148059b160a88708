-- 方案考试（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingExam）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingExam', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingExam] (
    [TrainingExamId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [ExamId] uniqueidentifier NULL,
    [ExamName] nvarchar(32) NULL,
    [ExamType] nvarchar(32) NULL,
    [BeginTime] datetime NOT NULL,
    [EndTime] datetime NOT NULL,
    [Remark] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
