-- 模块（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_Moudle', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_Moudle] (
    [ID]           int NOT NULL PRIMARY KEY,
    [MoudleName]   nvarchar(32) NULL,
    [Code]         varchar(16) NULL,
    [Flag]         int NULL,
    [DefaultPage]  varchar(512) NULL
)
GO
