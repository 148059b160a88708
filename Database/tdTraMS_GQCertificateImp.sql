-- tdTraMS_GQCertificateImp（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/GQCertificateImp；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_GQCertificateImp', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_GQCertificateImp] (
    [ImpId]                uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjectID]            uniqueidentifier NULL,
    [Remark]               nvarchar(256) NULL,
    [CompanyId]            varchar(32) NULL,
    [AuditState]           int NULL,
    [Creator]              varchar(32) NULL,
    [CreateTime]           datetime NULL,
    [UpdateUser]           varchar(32) NULL,
    [UpdateTime]           datetime NULL,
    [DeleteSign]           int NULL,
    [ApplyType]            int NULL,
    [ProjectName]          nvarchar(64) NULL
)
GO
