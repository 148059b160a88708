-- 角色成员（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_RoleUser', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_RoleUser] (
    [Username]  varchar(20) NOT NULL,
    [RoleID]    int NOT NULL
)
GO
