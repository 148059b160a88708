-- 用户角色（管理员）（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_UserPermission', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_UserPermission] (
    [Username]  varchar(20) NOT NULL,
    [RoleID]    int NOT NULL
)
GO
