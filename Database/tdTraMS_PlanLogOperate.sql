-- 计划日志-操作日志（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanLog/Operate）
IF OBJECT_ID(N'dbo.tdTraMS_PlanLogOperate', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanLogOperate] (
    [RecordId]     uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjId]       uniqueidentifier NOT NULL,
    [ProjType]     int NOT NULL,
    [Username]     varchar(32) NULL,
    [Realname]     nvarchar(32) NULL,
    [CompanyId]    varchar(32) NULL,
    [CompanyName]  nvarchar(128) NULL,
    [Content]      nvarchar(max) NULL,
    [IP]           varchar(64) NULL,
    [AddTime]      datetime NOT NULL
)
GO
