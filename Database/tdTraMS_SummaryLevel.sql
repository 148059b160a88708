-- 汇总节点的层级（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/SummaryLevel）
IF OBJECT_ID(N'dbo.tdTraMS_SummaryLevel', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_SummaryLevel] (
    [SummaryLevelId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [SummaryNodeId]   uniqueidentifier NULL,
    [LevelTypeId]     uniqueidentifier NULL,
    [Remark]          nvarchar(512)    NULL,
    [AuditTypeId]     uniqueidentifier NULL,
    [AddTime]         datetime         NOT NULL,
    [Creator]         varchar(64)      NULL,
    [UpdateTime]      datetime         NULL,
    [UpdatePerson]    varchar(64)      NULL,
    [DelSign]         int              NOT NULL
)
GO
