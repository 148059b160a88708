-- 定向分享的机构（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.DirectShare_com', N'U') IS NULL
CREATE TABLE [dbo].[DirectShare_com] (
    [ID]       uniqueidentifier NOT NULL,
    [Company]  varchar(100) NOT NULL
)
GO
