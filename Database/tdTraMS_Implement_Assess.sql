-- 实施评估（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/Assess）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_Assess', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_Assess] (
    [AssessId]     uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpId]        uniqueidentifier NOT NULL,
    [PeriodId]     uniqueidentifier NOT NULL,
    [Suggest]      varchar(1024) NULL,
    [ExistProblem] varchar(1024) NULL,
    [Summary]      varchar(4096) NULL,
    [ViewFormId]   uniqueidentifier NOT NULL,
    [EditFormId]   uniqueidentifier NOT NULL,
    [ExtendData]   xml NULL,
    [DeleteSign]   int NOT NULL DEFAULT 0,
    [Creator]      varchar(32) NULL,
    [CreateTime]   datetime NOT NULL,
    [UpdateUser]   varchar(32) NULL,
    [UpdateTime]   datetime NULL
)
GO
