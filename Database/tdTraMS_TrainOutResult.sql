-- 外出培训结业（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOutResult）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutResult', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutResult] (
    [TrainOutResultId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainOutEmpInfoId] uniqueidentifier NULL,
    [HasGetCertificate] int NULL,
    [ResultNote] nvarchar(1024) NULL,
    [TravelType] nvarchar(32) NULL,
    [AuditState] int NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NULL,
    [BeginTime] datetime NULL,
    [EndTime] datetime NULL,
    [CompanyTypeCode] varchar(32) NULL,
    [IsConfirmed] int NULL,
    [ViewFormId] uniqueidentifier NULL,
    [EditFormId] uniqueidentifier NULL,
    [ExtendData] xml NULL,
    [Remarks] nvarchar(512) NULL
)
GO
