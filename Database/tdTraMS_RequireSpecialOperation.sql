-- 特种作业目录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, RequireSpecialOperation）
IF OBJECT_ID(N'dbo.tdTraMS_RequireSpecialOperation', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireSpecialOperation] (
    [ID]        uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]      varchar(32)      NULL,
    [Creator]   varchar(32)      NULL,
    [AddDate]   datetime         NULL,
    [DelSign]   int              NOT NULL,
    [OrderNum]  int              NULL,
    [Year]      int              NULL
)
GO
