-- 月月练兵评分配置（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, MonthlyTraining/TrainingScoreConfiguration）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingScoreConfiguration', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingScoreConfiguration] (
    [ScoreConfigurationId]   uniqueidentifier NOT NULL PRIMARY KEY,
    [ExecutionId]            uniqueidentifier NULL,
    [Content]                nvarchar(256) NULL,
    [ScoreConfigurationType] int NOT NULL,
    [Fraction]               decimal(18,2) NOT NULL,
    [IsAutomatic]            int NOT NULL,
    [IsFillIn]               int NOT NULL,
    [IsTurnOn]               int NOT NULL,
    [YearInfo]               int NOT NULL,
    [Creator]                varchar(32) NULL,
    [AddTime]                datetime NOT NULL,
    [UpdatePerson]           varchar(32) NULL,
    [UpdateTime]             datetime NULL,
    [DelSign]                int NOT NULL
)
GO
