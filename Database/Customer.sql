-- 客户：一个客户一个业务数据库（CustomerToken），其所属机构及下级机构都归此客户（TortaVia.NetTrmp.Common.BLL）
IF OBJECT_ID(N'dbo.Customer', N'U') IS NULL
CREATE TABLE [dbo].[Customer] (
    [CustomerToken]      varchar(100) NOT NULL PRIMARY KEY,
    [CustomerName]       nvarchar(64) NULL,
    [CustomerCompanyId]  varchar(128) NOT NULL
)
GO
