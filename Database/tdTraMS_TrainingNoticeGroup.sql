-- 通知分组（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingNoticeGroup）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingNoticeGroup', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingNoticeGroup] (
    [GroupId] uniqueidentifier NOT NULL PRIMARY KEY,
    [GroupName] nvarchar(max) NULL,
    [OrderNum] int NOT NULL,
    [Creator] nvarchar(max) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] nvarchar(max) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
