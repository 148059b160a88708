-- 权限项：Class 为 "模块_名称"，ClassOrder 为排序（TortaVia.NetTrmp.Common.BLL.Permission）
IF OBJECT_ID(N'dbo.tdcom_Permission', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_Permission] (
    [PermissionID]  int NOT NULL PRIMARY KEY,
    [SystemId]      int NOT NULL,
    [Class]         nvarchar(64) NULL,
    [ClassOrder]    int NOT NULL DEFAULT 0,
    [Description]   nvarchar(128) NULL
)
GO
