-- 外出培训整体结业（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOutWholeResult）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutWholeResult', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutWholeResult] (
    [WholeResultId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainOutId]    uniqueidentifier NOT NULL,
    [AuditState]    int NOT NULL,
    [Creator]       varchar(32) NULL,
    [AddTime]       datetime NOT NULL,
    [UpdatePerson]  varchar(32) NULL,
    [UpdateTime]    datetime NULL,
    [DelSign]       int NOT NULL
)
GO
