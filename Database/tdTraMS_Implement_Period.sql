-- 实施期次（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/Period）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_Period', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_Period] (
    [PeriodId]           uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpId]              uniqueidentifier NOT NULL,
    [PeriodNum]          int NOT NULL,
    [StudyClassID]       uniqueidentifier NULL,
    [StudyClassPeriod]   int NULL,
    [StudyClassIsAssess] int NOT NULL DEFAULT 0,
    [SatifyTableId]      uniqueidentifier NOT NULL,
    [AssessSwitch]       int NOT NULL,
    [AuditState]         int NOT NULL,
    [DeleteSign]         int NOT NULL,
    [Creator]            varchar(32) NULL,
    [CreateTime]         datetime NOT NULL,
    [UpdateUser]         varchar(32) NULL,
    [UpdateTime]         datetime NULL,
    [CountClassHour]     decimal(18,2) NOT NULL DEFAULT 0,
    [Cost]               decimal(18,2) NOT NULL DEFAULT 0
)
GO
