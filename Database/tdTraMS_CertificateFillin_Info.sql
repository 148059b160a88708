-- 证书录入（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apply/CertificatefillinInfo）
IF OBJECT_ID(N'dbo.tdTraMS_CertificateFillin_Info', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CertificateFillin_Info] (
    [FillinID]         uniqueidentifier NOT NULL PRIMARY KEY,
    [CompanyID]        varchar(16) NULL,
    [CompanyName]      nvarchar(32) NULL,
    [Sources]          int NULL,
    [CertificateNo]    varchar(64) NULL,
    [CertificeteName]  nvarchar(64) NULL,
    [Authority]        nvarchar(64) NULL,
    [ObtainType]       nvarchar(32) NULL,
    [Level]            nvarchar(32) NULL,
    [Category]         nvarchar(64) NULL,
    [Score]            float NULL,
    [CertificateID]    varchar(64) NULL,
    [InitialDate]      datetime NULL,
    [DueDate]          datetime NULL,
    [ImpChargerID]     nvarchar(32) NULL,
    [ImpChargerPhone]  nvarchar(32) NULL,
    [PlanChargerID]    nvarchar(32) NULL,
    [AuditState]       int NULL,
    [TypeID]           uniqueidentifier NULL,
    [ViewFormId]       uniqueidentifier NULL,
    [EditFormId]       uniqueidentifier NULL,
    [ExtendData]       xml NULL,
    [Remark]           nvarchar(256) NULL,
    [DeleteSign]       int NOT NULL DEFAULT 0,
    [Creator]          varchar(32) NULL,
    [CreateTime]       datetime NULL,
    [UpdateUser]       varchar(32) NULL,
    [UpdateTime]       datetime NULL,
    [UserName]         nvarchar(32) NULL
)
GO
