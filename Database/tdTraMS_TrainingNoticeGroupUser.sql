-- 通知分组人员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingNoticeGroupUser）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingNoticeGroupUser', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingNoticeGroupUser] (
    [GroupUserId] uniqueidentifier NOT NULL PRIMARY KEY,
    [GroupId] uniqueidentifier NOT NULL,
    [UserId] nvarchar(256) NULL,
    [UserName] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
