-- 培训班考试（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainImpExam）
IF OBJECT_ID(N'dbo.tdTraMS_TrainImpExam', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainImpExam] (
    [TrainExamId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainImpId]   uniqueidentifier NOT NULL,
    [ExamId]       uniqueidentifier NULL,
    [ExamName]     nvarchar(128) NULL,
    [ExamType]     nvarchar(32) NULL,
    [BeginTime]    datetime NULL,
    [EndTime]      datetime NULL,
    [Remark]       nvarchar(256) NULL,
    [Creator]      varchar(32) NULL,
    [AddTime]      datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime]   datetime NULL,
    [DelSign]      int NOT NULL
)
GO
