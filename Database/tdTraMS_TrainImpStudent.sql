-- 实施班学员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainImpStudent）
IF OBJECT_ID(N'dbo.tdTraMS_TrainImpStudent', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainImpStudent] (
    [TrainStudentId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainImpId]     uniqueidentifier NOT NULL,
    [StudentId]      varchar(32) NULL,
    [StudentName]    nvarchar(32) NULL,
    [CompanyId]      varchar(64) NULL,
    [CompanyName]    nvarchar(128) NULL,
    [RealIDCard]     varchar(32) NULL,
    [Sex]            nvarchar(8) NULL,
    [Job]            nvarchar(64) NULL,
    [WorkType]       nvarchar(64) NULL,
    [Source]         int NOT NULL,
    [Creator]        varchar(32) NULL,
    [AddTime]        datetime NOT NULL,
    [UpdatePerson]   varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [DelSign]        int NOT NULL,
    [CountClassHour] decimal(18,2) NULL
)
GO
