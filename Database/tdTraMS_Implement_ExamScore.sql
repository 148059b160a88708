-- 实施考试成绩（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/ExamScore）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_ExamScore', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_ExamScore] (
    [ExamScoreID] uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpId]       uniqueidentifier NOT NULL,
    [PeriodId]    uniqueidentifier NOT NULL,
    [StudentId]   uniqueidentifier NOT NULL,
    [ExamId]      uniqueidentifier NOT NULL,
    [Grade]       decimal(18,2) NOT NULL DEFAULT 0,
    [DeleteSign]  int NOT NULL DEFAULT 0,
    [Creator]     varchar(32) NULL,
    [CreateTime]  datetime NOT NULL,
    [UpdateUser]  varchar(32) NULL,
    [UpdateTime]  datetime NULL
)
GO
