-- 证书申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apply/CertApply）
IF OBJECT_ID(N'dbo.tdTraMS_CertApply', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CertApply] (
    [Id]          uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]        nvarchar(128) NULL,
    [Reason]      nvarchar(max) NULL,
    [Creator]     nvarchar(32) NULL,
    [CreateTime]  datetime NULL,
    [UpdateUser]  nvarchar(32) NULL,
    [UpdateTime]  datetime NULL,
    [DeleteSign]  int NOT NULL DEFAULT 0,
    [AuditState]  int NULL
)
GO
