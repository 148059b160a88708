-- tdTraMS_GQCertificateJoin（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/GQCertificateJoin；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_GQCertificateJoin', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_GQCertificateJoin] (
    [ID]                   uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjectId]            uniqueidentifier NULL,
    [ApplyType]            int NULL,
    [AuditState]           int NULL,
    [Creator]              varchar(32) NULL,
    [CreateTime]           datetime NULL,
    [UpdateUser]           varchar(32) NULL,
    [UpdateTime]           datetime NULL,
    [DeleteSign]           int NULL
)
GO
