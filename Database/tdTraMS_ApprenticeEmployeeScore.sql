-- 导师带徒：新员工考试成绩（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/EmployeeScore）
IF OBJECT_ID(N'dbo.tdTraMS_ApprenticeEmployeeScore', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_ApprenticeEmployeeScore] (
    [ScoreId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Username] varchar(32) NULL,
    [ExamTypeId] uniqueidentifier NOT NULL,
    [Score] float NOT NULL,
    [ScoreSource] int NOT NULL,
    [ScoreSourceId] uniqueidentifier NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NOT NULL
)
GO
