-- 实施满意度结果（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/AssessScore）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_AssessScore', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_AssessScore] (
    [Id]            uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpId]         uniqueidentifier NOT NULL,
    [PeriodId]      uniqueidentifier NOT NULL,
    [TeacherId]     varchar(64) NULL,
    [SatisfyTypeId] uniqueidentifier NOT NULL,
    [ResultScore]   decimal(18,2) NOT NULL DEFAULT 0,
    [SumScore]      decimal(18,2) NOT NULL DEFAULT 0,
    [DeleteSign]    int NOT NULL DEFAULT 0,
    [Creator]       varchar(32) NULL,
    [CreateTime]    datetime NOT NULL,
    [UpdateUser]    varchar(32) NULL,
    [UpdateTime]    datetime NULL
)
GO
