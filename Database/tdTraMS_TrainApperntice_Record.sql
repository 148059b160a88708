-- 导师带徒：打分记录（TdTraMSRecord）（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/TdTraMSRecord）
IF OBJECT_ID(N'dbo.tdTraMS_TrainApperntice_Record', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainApperntice_Record] (
    [ID] uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjID] uniqueidentifier NOT NULL,
    [Type] int NOT NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [DelSign] int NOT NULL
)
GO
