-- 外出培训证书（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOutCertificate）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutCertificate', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutCertificate] (
    [TrainOutCertificateId] uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjId]                uniqueidentifier NOT NULL,
    [ProjType]              int NOT NULL,
    [CertificateTypeId]     uniqueidentifier NOT NULL,
    [CertificateName]       nvarchar(64) NULL,
    [Remark]                nvarchar(256) NULL,
    [Creator]               varchar(32) NULL,
    [AddTime]               datetime NOT NULL,
    [UpdatePerson]          varchar(32) NULL,
    [UpdateTime]            datetime NULL,
    [DelSign]               int NOT NULL
)
GO
