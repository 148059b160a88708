-- 通知人员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingNoticeUser）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingNoticeUser', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingNoticeUser] (
    [NoticeUser] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingNoticeId] uniqueidentifier NOT NULL,
    [UserId] nvarchar(256) NULL,
    [UserName] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
