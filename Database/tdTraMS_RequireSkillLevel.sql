-- 技能等级培训需求（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Requirement/RequireSkillLevel）
IF OBJECT_ID(N'dbo.tdTraMS_RequireSkillLevel', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireSkillLevel] (
    [ID]           uniqueidentifier NOT NULL PRIMARY KEY,
    [Company]      varchar(32)      NULL,
    [CompanyName]  nvarchar(32)     NULL,
    [WorkType]     nvarchar(32)     NULL,
    [Remark]       nvarchar(128)    NULL,
    [AuditState]   int              NULL,
    [Creator]      varchar(32)      NULL,
    [AddDate]      datetime         NULL,
    [DelSign]      int              NOT NULL,
    [Year]         int              NOT NULL,
    [ViewFormId]   uniqueidentifier NOT NULL,
    [EditFormId]   uniqueidentifier NOT NULL,
    [ExtendData]   xml              NULL
)
GO
