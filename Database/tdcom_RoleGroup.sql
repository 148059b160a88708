-- 角色组（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_RoleGroup', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_RoleGroup] (
    [RoleID]    int NOT NULL PRIMARY KEY,
    [IsActive]  bit NOT NULL DEFAULT 1
)
GO
