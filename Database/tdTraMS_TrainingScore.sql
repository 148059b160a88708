-- 月月练兵评分项（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, MonthlyTraining/TrainingScore）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingScore', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingScore] (
    [ScoreId]                uniqueidentifier NOT NULL PRIMARY KEY,
    [EvaluationId]           uniqueidentifier NOT NULL,
    [ScoreConfigurationId]   uniqueidentifier NULL,
    [Content]                nvarchar(max) NULL,
    [ScoreConfigurationType] int NOT NULL,
    [Fraction]               decimal(18,2) NOT NULL,
    [IsAutomatic]            int NOT NULL,
    [IsFillIn]               int NOT NULL,
    [FillIn]                 int NOT NULL,
    [Creator]                varchar(32) NULL,
    [AddTime]                datetime NOT NULL,
    [UpdatePerson]           varchar(32) NULL,
    [UpdateTime]             datetime NULL,
    [DelSign]                int NOT NULL
)
GO
