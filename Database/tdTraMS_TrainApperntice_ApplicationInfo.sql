-- 导师带徒：申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/ApplicationInfo）
IF OBJECT_ID(N'dbo.tdTraMS_TrainApperntice_ApplicationInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainApperntice_ApplicationInfo] (
    [ApplicationID] uniqueidentifier NOT NULL PRIMARY KEY,
    [RelationType] int NOT NULL,
    [TimeStart] datetime NOT NULL,
    [TimeEnd] datetime NOT NULL,
    [Purpose] nvarchar(max) NULL,
    [Periods] int NULL,
    [AuditState] int NULL,
    [Remark] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NOT NULL,
    [YearInfo] int NULL,
    [CompanyID] varchar(128) NULL
)
GO
