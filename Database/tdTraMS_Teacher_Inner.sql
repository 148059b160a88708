-- 内部教师（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Teacher/Inner）
IF OBJECT_ID(N'dbo.tdTraMS_Teacher_Inner', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Teacher_Inner] (
    [InTeacherId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [LevelTypeId]    uniqueidentifier NOT NULL,
    [Username]       varchar(32) NOT NULL,
    [Sex]            nvarchar(10) NULL,
    [School]         nvarchar(100) NULL,
    [Degree]         uniqueidentifier NULL,
    [Major]          nvarchar(100) NULL,
    [JobTitle]       nvarchar(100) NULL,
    [Job]            nvarchar(100) NULL,
    [StatusGrade]    nvarchar(100) NULL,
    [TeachDirection] nvarchar(200) NULL,
    [Phone]          varchar(32) NULL,
    [IsEmploy]       int NULL,
    [Company]        varchar(32) NULL,
    [CompanyName]    nvarchar(200) NULL,
    [YearInfo]       int NOT NULL,
    [MonthInfo]      int NOT NULL,
    [Creator]        varchar(32) NULL,
    [AddTime]        datetime NOT NULL,
    [UpdatePerson]   varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [DelSign]        int NOT NULL DEFAULT 0,
    [ViewFormId]     uniqueidentifier NOT NULL,
    [EditFormId]     uniqueidentifier NOT NULL,
    [ExtendData]     xml NULL
)
GO
