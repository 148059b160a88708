-- 计划层级类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/LevelType）
IF OBJECT_ID(N'dbo.tdTraMS_LevelType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_LevelType] (
    [LevelTypeId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [LevelTypeName]  nvarchar(64) NULL,
    [OrderNumber]    int NOT NULL,
    [Remark]         nvarchar(256) NULL,
    [AddTime]        datetime NOT NULL,
    [Creator]        varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [UpdatePerson]   varchar(32) NULL,
    [DelSign]        int NOT NULL
)
GO
