-- 取证档案-证书申请 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, YZCertificate/YZCertificateApply)
IF OBJECT_ID(N'dbo.tdTraMS_YZCertificateApply', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_YZCertificateApply] (
    [ApplyID]                uniqueidentifier NOT NULL PRIMARY KEY,
    [Year]                   int NULL,
    [CompanyId]              varchar(256) NULL,
    [ClassName]              varchar(256) NULL,
    [UsageForm]              varchar(256) NULL,
    [Username]               varchar(256) NULL,
    [JobId]                  uniqueidentifier NULL,
    [ExamResult]             int NULL,
    [CertificateID]          varchar(256) NULL,
    [SendDate]               datetime NULL,
    [ResitDate]              datetime NULL,
    [InitialDate]            datetime NULL,
    [DueDate]                datetime NULL,
    [RecheckDate]            datetime NULL,
    [ButlerCompanyId]        varchar(256) NULL,
    [CognizanceType]         varchar(256) NULL,
    [Remark]                 nvarchar(max) NULL,
    [ViewFormId]             uniqueidentifier NULL,
    [EditFormId]             uniqueidentifier NULL,
    [ExtendData]             nvarchar(max) NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL,
    [Category]               varchar(256) NULL,
    [ApplyType]              varchar(256) NULL
)
GO
