-- 角色的权限（TortaVia.NetTrmp.Common.BLL.Permission）
IF OBJECT_ID(N'dbo.tdcom_RolePermission', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_RolePermission] (
    [RoleID]        int NOT NULL,
    [PermissionID]  int NOT NULL
)
GO
