-- 证书类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, CertificateType）
IF OBJECT_ID(N'dbo.tdTraMS_CertificateType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CertificateType] (
    [ID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [DeleteSign]  int NOT NULL DEFAULT 0,
    [Creator]     varchar(32) NULL,
    [CreateTime]  datetime NULL,
    [UpdateUser]  varchar(32) NULL,
    [UpdateTime]  datetime NULL,
    [Name]        nvarchar(32) NULL
)
GO
