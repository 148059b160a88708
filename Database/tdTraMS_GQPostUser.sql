-- tdTraMS_GQPostUser（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/GQPostUser；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_GQPostUser', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_GQPostUser] (
    [ID]                   uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjID]               uniqueidentifier NULL,
    [Type]                 int NULL,
    [Username]             nvarchar(256) NULL,
    [DeleteSign]           int NULL,
    [Creator]              nvarchar(256) NULL,
    [CreateTime]           datetime NULL,
    [Year]                 int NULL
)
GO
