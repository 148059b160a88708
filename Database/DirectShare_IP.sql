-- 定向分享的 IP 段（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.DirectShare_IP', N'U') IS NULL
CREATE TABLE [dbo].[DirectShare_IP] (
    [SelfID]     uniqueidentifier NOT NULL PRIMARY KEY,
    [ID]         uniqueidentifier NULL,
    [IP_nStart]  bigint NOT NULL,
    [IP_nEnd]    bigint NOT NULL,
    [IP_Start]   varchar(64) NULL,
    [IP_End]     varchar(64) NULL
)
GO
