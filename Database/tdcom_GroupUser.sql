-- 群组成员（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_GroupUser', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_GroupUser] (
    [UserId]      varchar(20) NOT NULL,
    [DeleteSign]  int NOT NULL DEFAULT 0
)
GO
