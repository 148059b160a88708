-- 导师带徒：附件（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/FileInfo）
IF OBJECT_ID(N'dbo.tdTraMS_TrainApperntice_FileInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainApperntice_FileInfo] (
    [ID] uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjID] uniqueidentifier NOT NULL,
    [ProjType] int NOT NULL,
    [FileID] uniqueidentifier NULL,
    [FileName] nvarchar(128) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NOT NULL
)
GO
