-- 汇总节点（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/SummaryNode）
IF OBJECT_ID(N'dbo.tdTraMS_SummaryNode', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_SummaryNode] (
    [SummaryNodeId]     uniqueidentifier NOT NULL PRIMARY KEY,
    [SummaryNodeName]   varchar(128) NULL,
    [NextSummaryNodeId] uniqueidentifier NULL,
    [IsHead]            int NOT NULL DEFAULT 0,
    [MoudleCode]        int NOT NULL,
    [AddTime]           datetime NOT NULL,
    [Creator]           varchar(64) NULL,
    [UpdateTime]        datetime NULL,
    [UpdatePerson]      varchar(64) NULL,
    [DelSign]           int NOT NULL DEFAULT 0
)
GO
