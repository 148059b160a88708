-- 培训学员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingStudent）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingStudent', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingStudent] (
    [TrainingStudentId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [StudentId] nvarchar(64) NULL,
    [StudentName] nvarchar(64) NULL,
    [Company] nvarchar(64) NULL,
    [CompanyName] nvarchar(256) NULL,
    [RealIDCard] nvarchar(32) NULL,
    [Sex] nvarchar(8) NULL,
    [Job] nvarchar(128) NULL,
    [WorkType] nvarchar(128) NULL,
    [Source] int NOT NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
