-- 通知名额分配（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingNoticeQuota）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingNoticeQuota', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingNoticeQuota] (
    [NoticeQuotaId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingNoticeId] uniqueidentifier NOT NULL,
    [Company] nvarchar(256) NULL,
    [CompanyName] nvarchar(256) NULL,
    [QuotaNum] int NOT NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL,
    [Source] int NULL
)
GO
