-- tdTraMS_CerticateSpecialWork（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/CerticateSpecialWork；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_CerticateSpecialWork', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CerticateSpecialWork] (
    [ID]                   uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]                 nvarchar(36) NULL,
    [OrderNum]             int NULL,
    [Year]                 int NULL,
    [DeleteSign]           int NULL,
    [Creator]              varchar(32) NULL,
    [CreateTime]           datetime NULL,
    [UpdateUser]           varchar(32) NULL,
    [UpdateTime]           datetime NULL
)
GO
