-- 资源与扩展属性值的关联（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_ResourcePropertyContextRelation', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_ResourcePropertyContextRelation] (
    [RelationId]        uniqueidentifier NOT NULL PRIMARY KEY,
    [ResourceCategory]  int NULL,
    [ResourceId]        uniqueidentifier NULL,
    [PropertyContext]   uniqueidentifier NULL,
    [PropertyId]        uniqueidentifier NULL,
    [Creator]           varchar(32) NULL,
    [CreateTime]        datetime NULL DEFAULT (getdate()),
    [UpdateTime]        datetime NULL,
    [DeleteSign]        int NULL DEFAULT 0
)
GO
