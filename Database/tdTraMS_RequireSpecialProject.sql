-- 特种作业项目（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Requirement/RequireSpecialProject）
IF OBJECT_ID(N'dbo.tdTraMS_RequireSpecialProject', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireSpecialProject] (
    [ID]           uniqueidentifier NOT NULL PRIMARY KEY,
    [OperationID]  uniqueidentifier NOT NULL,
    [Creator]      varchar(32)      NULL,
    [AddDate]      datetime         NULL,
    [DelSign]      int              NOT NULL,
    [Name]         nvarchar(64)     NULL,
    [Category]     nvarchar(64)     NULL,
    [Price]        decimal(18, 2)   NOT NULL,
    [OrderNum]     int              NULL,
    [Remark]       nvarchar(max)    NULL
)
GO
