-- 导师带徒：导入成绩的新员工（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/EmployeeInfo）
IF OBJECT_ID(N'dbo.tdTraMS_ApprenticeNewEmployee', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_ApprenticeNewEmployee] (
    [EmployeeId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Username] varchar(32) NULL,
    [IsApprenticed] int NOT NULL,
    [ApprenticeId] uniqueidentifier NULL,
    [RealName] nvarchar(32) NULL,
    [CompanyId] varchar(128) NULL,
    [YearInfo] int NOT NULL,
    [MonthInfo] int NOT NULL,
    [IsExam] int NOT NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NOT NULL
)
GO
