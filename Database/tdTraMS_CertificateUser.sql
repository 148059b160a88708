-- 证书员工名单（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, CertificateUser）
IF OBJECT_ID(N'dbo.tdTraMS_CertificateUser', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CertificateUser] (
    [ID]             uniqueidentifier NOT NULL PRIMARY KEY,
    [DeleteSign]     int NOT NULL DEFAULT 0,
    [Creator]        varchar(32) NULL,
    [CreateTime]     datetime NULL,
    [UpdateUser]     varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [ApplyID]        uniqueidentifier NULL,
    [Name]           nvarchar(32) NULL,
    [Gender]         nvarchar(2) NULL,
    [Job]            nvarchar(32) NULL,
    [IDCard]         varchar(32) NULL,
    [ApplyType]      int NULL,
    [Remark]         nvarchar(128) NULL,
    [WorkType]       nvarchar(32) NULL,
    [TypeName]       nvarchar(32) NULL,
    [isImplement]    int NULL,
    [CertificateNo]  varchar(64) NULL,
    [AuditState]     int NULL,
    [FillinID]       uniqueidentifier NULL,
    [ActionItem]     nvarchar(32) NULL,
    [Remark1]        nvarchar(32) NULL
)
GO
