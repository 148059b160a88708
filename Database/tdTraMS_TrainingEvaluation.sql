-- 月月练兵评价（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, MonthlyTraining/TrainingEvaluation）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingEvaluation', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingEvaluation] (
    [EvaluationId]      uniqueidentifier NOT NULL PRIMARY KEY,
    [MonthlyTrainingId] uniqueidentifier NOT NULL,
    [AddPoints]         decimal(18,2) NULL,
    [AddPointsReasons]  nvarchar(max) NULL,
    [Deduction]         decimal(18,2) NULL,
    [DeductionReasons]  nvarchar(max) NULL,
    [Score]             decimal(18,2) NULL,
    [Company]           varchar(100) NULL,
    [AuditState]        int NOT NULL,
    [Creator]           varchar(32) NULL,
    [AddTime]           datetime NOT NULL,
    [UpdatePerson]      varchar(32) NULL,
    [UpdateTime]        datetime NULL,
    [DelSign]           int NOT NULL
)
GO
