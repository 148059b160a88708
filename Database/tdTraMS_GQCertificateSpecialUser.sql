-- tdTraMS_GQCertificateSpecialUser（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/GQCertificateSpecialUser；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_GQCertificateSpecialUser', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_GQCertificateSpecialUser] (
    [ID]                   uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplyId]              uniqueidentifier NULL,
    [ProjectID]            uniqueidentifier NULL,
    [StuID]                uniqueidentifier NULL,
    [Username]             varchar(32) NULL,
    [Realname]             nvarchar(32) NULL,
    [Gender]               nvarchar(32) NULL,
    [IDCard]               varchar(32) NULL,
    [Degree]               nvarchar(32) NULL,
    [EquipName]            nvarchar(32) NULL,
    [PeopleType]           nvarchar(32) NULL,
    [CardType]             nvarchar(32) NULL,
    [DeleteSign]           int NULL,
    [Creator]              varchar(32) NULL,
    [CreateTime]           datetime NULL,
    [UpdateUser]           varchar(32) NULL,
    [UpdateTime]           datetime NULL,
    [ProjID]               uniqueidentifier NULL,
    [CertificateNo]        varchar(32) NULL,
    [Authority]            nvarchar(64) NULL,
    [Credit]               decimal(18,2) NULL,
    [CreditType]           nvarchar(32) NULL,
    [YearInfo]             int NULL,
    [ValidDate]            datetime NULL,
    [CardGetDate]          datetime NULL,
    [ExamStatu]            nvarchar(32) NULL,
    [Job]                  nvarchar(32) NULL,
    [JobRank]              nvarchar(32) NULL,
    [AuditState]           int NULL
)
GO
