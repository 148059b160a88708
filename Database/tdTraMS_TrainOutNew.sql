-- 培训外出申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOutNew/TrainOutNew）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutNew', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutNew] (
    [TrainOutId]     uniqueidentifier NOT NULL PRIMARY KEY,
    [Username]       varchar(max) NULL,
    [Name]           nvarchar(200) NULL,
    [Sex]            nvarchar(10) NULL,
    [PositionRank]   nvarchar(100) NULL,
    [JobTitle]       nvarchar(100) NULL,
    [CompanyId]      varchar(100) NULL,
    [ProjCompany]    nvarchar(200) NULL,
    [ProjName]       nvarchar(200) NULL,
    [BeginTime]      datetime NOT NULL,
    [EndTime]        datetime NOT NULL,
    [CostBudgeting]  decimal(18,2) NOT NULL,
    [OutTrainType]   int NOT NULL,
    [ProgrammeId]    uniqueidentifier NULL,
    [UserType]       nvarchar(100) NULL,
    [TravelBusin]    int NULL,
    [AuditState]     int NOT NULL,
    [PAuditState]    int NOT NULL,
    [Creator]        varchar(32) NULL,
    [AddTime]        datetime NOT NULL,
    [UpdatePerson]   varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [DelSign]        int NOT NULL,
    [ViewFormId]     uniqueidentifier NOT NULL,
    [EditFormId]     uniqueidentifier NOT NULL,
    [ExtendData]     nvarchar(max) NULL,
    [TrainSummary]   uniqueidentifier NULL
)
GO
