-- 实施方案（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/Info）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_Info', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_Info] (
    [ImpId]          uniqueidentifier NOT NULL PRIMARY KEY,
    [PMID]           uniqueidentifier NOT NULL,
    [AccountNumber]  varchar(64) NULL,
    [SatifyTableId]  uniqueidentifier NOT NULL,
    [AssessSwitch]   int NOT NULL,
    [AuditState]     int NOT NULL,
    [DeleteSign]     int NOT NULL,
    [Creator]        varchar(32) NULL,
    [CreateTime]     datetime NOT NULL,
    [UpdateUser]     varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [Cost]           decimal(18,2) NOT NULL DEFAULT 0,
    [CountClassHour] decimal(18,2) NOT NULL DEFAULT 0
)
GO
