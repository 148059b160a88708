-- 证书信息（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Certificate/Info）
IF OBJECT_ID(N'dbo.tdTraMS_Certificate_Info', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Certificate_Info] (
    [ID]              uniqueidentifier NOT NULL PRIMARY KEY,
    [UserName]        varchar(32) NULL,
    [RealName]        nvarchar(16) NULL,
    [CompanyID]       varchar(16) NULL,
    [CompanyName]     nvarchar(32) NULL,
    [Sources]         int NOT NULL,
    [CertificateNo]   varchar(64) NULL,
    [CertificeteName] nvarchar(64) NULL,
    [Authority]       nvarchar(64) NULL,
    [ObtainType]      nvarchar(64) NULL,
    [Level]           nvarchar(32) NULL,
    [Category]        nvarchar(64) NULL,
    [Score]           float NULL,
    [CertificateID]   varchar(64) NULL,
    [InitialDate]     datetime NULL,
    [DueDate]         datetime NULL,
    [ViewFormId]      uniqueidentifier NOT NULL,
    [EditFormId]      uniqueidentifier NOT NULL,
    [ExtendData]      text NULL,
    [Remark]          nvarchar(256) NULL,
    [DeleteSign]      int NOT NULL,
    [Creator]         varchar(32) NULL,
    [CreateTime]      datetime NOT NULL,
    [UpdateUser]      varchar(32) NULL,
    [UpdateTime]      datetime NULL
)
GO
