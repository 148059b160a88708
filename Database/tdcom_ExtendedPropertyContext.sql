-- 扩展属性的取值（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_ExtendedPropertyContext', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_ExtendedPropertyContext] (
    [ContextId]      uniqueidentifier NOT NULL PRIMARY KEY,
    [ContextName]    nvarchar(64) NULL,
    [ParentContext]  uniqueidentifier NULL,
    [QueryId]        varchar(32) NULL
)
GO
