-- 实施班评估人（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainImpEvaluator）
IF OBJECT_ID(N'dbo.tdTraMS_TrainImpEvaluator', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainImpEvaluator] (
    [TrainEvaluatorId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainImpId]       uniqueidentifier NOT NULL,
    [StudentId]        varchar(32) NULL,
    [StudentName]      nvarchar(32) NULL,
    [CompanyId]        varchar(32) NULL,
    [CompanyName]      nvarchar(32) NULL,
    [RealIDCard]       nvarchar(64) NULL,
    [Sex]              nvarchar(64) NULL,
    [Job]              nvarchar(64) NULL,
    [WorkType]         nvarchar(64) NULL,
    [Source]           int NOT NULL,
    [Creator]          varchar(32) NULL,
    [AddTime]          datetime NOT NULL,
    [UpdatePerson]     varchar(32) NULL,
    [UpdateTime]       datetime NULL,
    [DelSign]          int NOT NULL
)
GO
