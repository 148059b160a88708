-- 单位（ID 形如 上级ID:序号）（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.Company', N'U') IS NULL
CREATE TABLE [dbo].[Company] (
    [ID]      varchar(128) NOT NULL PRIMARY KEY,
    [Name]    nvarchar(64) NULL,
    [Parent]  varchar(128) NULL,
    [State]   int NULL,          -- 1 有效，0 删除，-1 无效（TortaVia.NetTrmp.Common.BLL.Company）
    [LinkId]  varchar(50) NULL   -- 4.0 平台的机构ID
)
GO
