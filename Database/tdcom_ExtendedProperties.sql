-- 扩展属性（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_ExtendedProperties', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_ExtendedProperties] (
    [PropertyId]         uniqueidentifier NOT NULL PRIMARY KEY,
    [PropertyName]       nvarchar(64) NULL,
    [RelatedResource]    varchar(64) NULL,
    [DeleteSign]         int NOT NULL DEFAULT 0,
    [Creator]            varchar(32) NULL,
    [CreateTime]         datetime NULL,
    [UpdateTime]         datetime NULL,
    [SignificanceLevel]  int NULL,
    [OrderIndex]         int NULL,
    [AllowMulti]         int NULL,
    [IsMandatory]        int NULL,
    [RelatedCustomers]   varchar(256) NULL,
    [CreateCustomer]     int NULL
)
GO
