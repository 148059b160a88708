-- 定向分享（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.DirectShare', N'U') IS NULL
CREATE TABLE [dbo].[DirectShare] (
    [ID]              uniqueidentifier NOT NULL PRIMARY KEY,
    [Type]            int NOT NULL,
    [ReferenceCount]  int NULL,
    [ContentMd5Code]  varchar(32) NULL
)
GO
