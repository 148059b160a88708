-- 培训预算（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingBudget）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingBudget', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingBudget] (
    [TrainingBudgetId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [CostTypeId] uniqueidentifier NULL,
    [Cost] decimal(18,2) NULL,
    [Remark] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
