-- 培训实施（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainImplement）
IF OBJECT_ID(N'dbo.tdTraMS_TrainImplement', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainImplement] (
    [ImpId]             uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainProgramId]    uniqueidentifier NOT NULL,
    [ResolveDetailId]   uniqueidentifier NOT NULL,
    [PlanDetailId]      uniqueidentifier NOT NULL,
    [CompanyId]         varchar(64) NULL,
    [LevelPlanId]       uniqueidentifier NOT NULL,
    [MoudleCode]        varchar(32) NULL,
    [Cost]              decimal(18,2) NOT NULL,
    [CountClassHour]    decimal(18,2) NOT NULL,
    [ScorePercentage]   decimal(18,2) NULL,
    [SatifyTableId]     uniqueidentifier NULL,
    [AssessSwitch]      int NOT NULL,
    [EvaluationId]      uniqueidentifier NULL,
    [IsEvaluation]      int NULL,
    [BeginTime]         datetime NULL,
    [EndTime]           datetime NULL,
    [DeleteSign]        int NOT NULL,
    [AuditState]        int NOT NULL,
    [Creator]           varchar(32) NULL,
    [CreateTime]        datetime NOT NULL,
    [UpdateUser]        varchar(32) NULL,
    [UpdateTime]        datetime NULL,
    [Address]           nvarchar(256) NULL,
    [SatifyTableTime]   datetime NULL,
    [TrainingClassId]   uniqueidentifier NULL,
    [TrainingClassName] nvarchar(128) NULL,
    [OfflineScore]      decimal(18,2) NULL,
    [MarkCourseFees]    int NOT NULL
)
GO
