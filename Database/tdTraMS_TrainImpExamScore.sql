-- 培训班考试成绩（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainImpExamScore）
IF OBJECT_ID(N'dbo.tdTraMS_TrainImpExamScore', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainImpExamScore] (
    [TrainExamScoreId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainExamId]      uniqueidentifier NOT NULL,
    [TrainStudentId]   uniqueidentifier NOT NULL,
    [TrainImpId]       uniqueidentifier NOT NULL,
    [ExamScore]        decimal(18,2) NULL,
    [Creator]          varchar(32) NULL,
    [AddTime]          datetime NOT NULL,
    [UpdatePerson]     varchar(32) NULL,
    [UpdateTime]       datetime NULL,
    [DelSign]          int NOT NULL,
    [ExamScoreType]    nvarchar(32) NULL
)
GO
