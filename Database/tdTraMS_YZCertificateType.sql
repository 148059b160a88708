-- 证书类型 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, YZCertificate/YZCertificateType)
IF OBJECT_ID(N'dbo.tdTraMS_YZCertificateType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_YZCertificateType] (
    [TypeId]                 uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]                   nvarchar(max) NULL,
    [TypeName]               nvarchar(max) NULL,
    [TypeCode]               int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL,
    [DeleteSign]             int NULL,
    [CompanyId]              varchar(256) NULL
)
GO
