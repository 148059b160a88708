-- 岗位需求申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, JobApplication）
IF OBJECT_ID(N'dbo.tdTraMS_JobApplication', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_JobApplication] (
    [ID]           uniqueidentifier NOT NULL PRIMARY KEY,
    [Company]      varchar(32)      NULL,
    [CompanyName]  nvarchar(32)     NULL,
    [ProjectType]  nvarchar(32)     NULL,
    [Remark]       nvarchar(128)    NULL,
    [AuditState]   int              NULL,
    [Creator]      varchar(32)      NULL,
    [AddDate]      datetime         NULL,
    [DelSign]      int              NOT NULL,
    [ExtendData]   xml              NULL,
    [Year]         int              NULL,
    [ViewFormId]   uniqueidentifier NOT NULL,
    [EditFormId]   uniqueidentifier NOT NULL
)
GO
