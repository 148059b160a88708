-- 实施考试（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/Exam）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_Exam', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_Exam] (
    [ExamId]         uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpId]          uniqueidentifier NOT NULL,
    [PeriodId]       uniqueidentifier NOT NULL,
    [LinkExamId]     uniqueidentifier NULL,
    [ExamName]       nvarchar(100) NULL,
    [EvaluationMode] nvarchar(50) NULL,
    [GradeWeight]    int NOT NULL DEFAULT 0,
    [DeleteSign]     int NOT NULL DEFAULT 0,
    [Creator]        varchar(32) NULL,
    [CreateTime]     datetime NOT NULL,
    [UpdateUser]     varchar(32) NULL,
    [UpdateTime]     datetime NULL
)
GO
