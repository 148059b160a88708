-- tdTraMS_GQCertificateApply（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/GQCertificateApply；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_GQCertificateApply', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_GQCertificateApply] (
    [ApplyId]              uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplyType]            int NULL,
    [ProjectId]            uniqueidentifier NULL,
    [AuditState]           int NULL,
    [Remark]               nvarchar(256) NULL,
    [Creator]              varchar(32) NULL,
    [CreateTime]           datetime NULL,
    [UpdateUser]           varchar(32) NULL,
    [UpdateTime]           datetime NULL,
    [DeleteSign]           int NULL,
    [CompanyId]            varchar(32) NULL
)
GO
