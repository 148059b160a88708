-- 定向分享的角色（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.DirectShare_role', N'U') IS NULL
CREATE TABLE [dbo].[DirectShare_role] (
    [ID]      uniqueidentifier NOT NULL,
    [RoleID]  int NOT NULL
)
GO
