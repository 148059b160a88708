-- tdTraMS_GQSpecialType（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/GQSpecialType；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_GQSpecialType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_GQSpecialType] (
    [TypeId]               uniqueidentifier NOT NULL PRIMARY KEY,
    [TypeName]             nvarchar(64) NULL,
    [DeleteSign]           int NULL,
    [Creator]              varchar(32) NULL,
    [CreateTime]           datetime NULL,
    [UpdateUser]           varchar(32) NULL,
    [UpdateTime]           datetime NULL
)
GO
