-- 定向分享的人员（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.DirectShare_User', N'U') IS NULL
CREATE TABLE [dbo].[DirectShare_User] (
    [ID]        uniqueidentifier NOT NULL,
    [Username]  varchar(20) NOT NULL
)
GO
