-- 证书设置 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, YZCertificate/YZCertificateTypeConfig)
IF OBJECT_ID(N'dbo.tdTraMS_YZCertificateTypeConfig', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_YZCertificateTypeConfig] (
    [ID]                     uniqueidentifier NOT NULL PRIMARY KEY,
    [TypeState]              int NULL,
    [TypeName]               nvarchar(max) NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
