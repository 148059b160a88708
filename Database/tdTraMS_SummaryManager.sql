-- 汇总层级的管理人及其单位（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/SummaryManager）
IF OBJECT_ID(N'dbo.tdTraMS_SummaryManager', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_SummaryManager] (
    [SummaryManagerId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [SummaryLevelId]    uniqueidentifier NULL,
    [Username]          varchar(64)      NULL,
    [CompanyId]         varchar(256)     NULL,
    [AddTime]           datetime         NOT NULL DEFAULT (getdate()),
    [Creator]           varchar(64)      NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(64)      NULL,
    [DelSign]           int              NOT NULL DEFAULT 0
)
GO
