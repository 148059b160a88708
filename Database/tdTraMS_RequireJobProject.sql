-- 岗位需求项目（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, RequireJobProject）
IF OBJECT_ID(N'dbo.tdTraMS_RequireJobProject', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireJobProject] (
    [ID]       uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]     nvarchar(128)    NULL,
    [Creator]  varchar(32)      NULL,
    [AddDate]  datetime         NULL,
    [DelSign]  int              NOT NULL,
    [Year]     int              NULL
)
GO
