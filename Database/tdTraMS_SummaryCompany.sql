-- 汇总节点的单位（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/SummaryCompany, SummaryNode）
IF OBJECT_ID(N'dbo.tdTraMS_SummaryCompany', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_SummaryCompany] (
    [SummaryCompanyId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [SummaryNodeId]     uniqueidentifier NULL,
    [CompanyId]         varchar(128) NULL,
    [AddTime]           datetime NOT NULL,
    [Creator]           varchar(64) NULL,
    [UpdateTime]        datetime NULL,
    [UpdatePerson]      varchar(64) NULL,
    [DelSign]           int NOT NULL DEFAULT 0
)
GO
