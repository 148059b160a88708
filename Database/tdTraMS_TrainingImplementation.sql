-- 月月练兵实施情况（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, MonthlyTraining/TrainingImplementation）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingImplementation', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingImplementation] (
    [ImplementationId]         uniqueidentifier NOT NULL PRIMARY KEY,
    [MonthlyTrainingId]        uniqueidentifier NOT NULL,
    [BeginTime]                datetime NOT NULL,
    [EndTime]                  datetime NOT NULL,
    [TrackingSituation]        nvarchar(max) NULL,
    [ImplementationEvaluation] nvarchar(max) NULL,
    [YearInfo]                 int NOT NULL,
    [MonthInfo]                int NOT NULL,
    [ParticipantsNum]          int NULL,
    [AuditState]               int NOT NULL,
    [Creator]                  varchar(32) NULL,
    [AddTime]                  datetime NOT NULL,
    [UpdatePerson]             varchar(32) NULL,
    [UpdateTime]               datetime NULL,
    [DelSign]                  int NOT NULL,
    [Company]                  varchar(100) NULL,
    [ViewFormId]               uniqueidentifier NOT NULL,
    [EditFormId]               uniqueidentifier NOT NULL,
    [ExtendData]               nvarchar(max) NULL
)
GO
