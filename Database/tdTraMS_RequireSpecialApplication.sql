-- 特种作业培训需求申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, RequireSpecialApplication）
IF OBJECT_ID(N'dbo.tdTraMS_RequireSpecialApplication', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireSpecialApplication] (
    [ID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [Company]     varchar(32)      NULL,
    [Year]        int              NULL,
    [Creator]     varchar(32)      NULL,
    [AddDate]     datetime         NULL,
    [DelSign]     int              NOT NULL,
    [Name]        nvarchar(64)     NULL,
    [ViewFormId]  uniqueidentifier NOT NULL,
    [EditFormId]  uniqueidentifier NOT NULL,
    [ExtendData]  xml              NULL,
    [AuditState]  int              NULL
)
GO
