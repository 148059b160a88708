-- 培训实施评估表（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainImpAssess）
IF OBJECT_ID(N'dbo.tdTraMS_TrainImpAssess', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainImpAssess] (
    [AssessId]     uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpId]        uniqueidentifier NOT NULL,
    [Suggest]      varchar(1024) NULL,
    [ExistProblem] varchar(1024) NULL,
    [Summary]      varchar(4096) NULL,
    [ViewFormId]   uniqueidentifier NOT NULL,
    [EditFormId]   uniqueidentifier NOT NULL,
    [ExtendData]   text NULL,
    [DeleteSign]   int NOT NULL,
    [Creator]      varchar(32) NULL,
    [CreateTime]   datetime NOT NULL,
    [UpdateUser]   varchar(32) NULL,
    [UpdateTime]   datetime NULL
)
GO
