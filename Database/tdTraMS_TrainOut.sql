-- 外出培训（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOut）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOut', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOut] (
    [TrainOutId] uniqueidentifier NOT NULL PRIMARY KEY,
    [CompanyId] varchar(32) NULL,
    [CompanyName] nvarchar(128) NULL,
    [ProjName] nvarchar(128) NULL,
    [ProjContent] nvarchar(512) NULL,
    [BeginTime] datetime NULL,
    [EndTime] datetime NULL,
    [TrainingLocation] nvarchar(256) NULL,
    [CostBudgeting] decimal(18,2) NULL,
    [TravelType] nvarchar(126) NULL,
    [AuditState] int NULL,
    [IsInnerOrOut] int NULL,
    [YearInfo] int NULL,
    [MonthInfo] int NULL,
    [IsNeedGetCertificate] int NULL,
    [PeopleLimitNum] int NULL,
    [Remark] nvarchar(256) NULL,
    [FiledStatus] int NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NULL,
    [ViewFormId] uniqueidentifier NULL,
    [EditFormId] uniqueidentifier NULL,
    [ExtendData] ntext NULL,
    [CompanyTypeCode] varchar(32) NULL,
    [CurrencyId] uniqueidentifier NULL
)
GO
