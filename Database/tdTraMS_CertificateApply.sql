-- 取证/复证申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, CertificateApply）
IF OBJECT_ID(N'dbo.tdTraMS_CertificateApply', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CertificateApply] (
    [ApplyID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [ViewFormId]       uniqueidentifier NULL,
    [EditFormId]       uniqueidentifier NULL,
    [ExtendData]       xml NULL,
    [Remark]           nvarchar(256) NULL,
    [DeleteSign]       int NOT NULL DEFAULT 0,
    [Creator]          varchar(32) NULL,
    [CreateTime]       datetime NULL,
    [UpdateUser]       varchar(32) NULL,
    [UpdateTime]       datetime NULL,
    [CompanyId]        varchar(32) NULL,
    [CompanyName]      nvarchar(128) NULL,
    [ImpChargerID]     nvarchar(32) NULL,
    [ImpChargerPhone]  varchar(32) NULL,
    [PlanChargerID]    nvarchar(32) NULL,
    [AuditState]       int NULL,
    [TypeID]           uniqueidentifier NULL
)
GO
