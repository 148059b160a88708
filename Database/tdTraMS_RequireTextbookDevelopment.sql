-- 教材开发需求（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Requirement/RequireTextbookDevelopment）
IF OBJECT_ID(N'dbo.tdTraMS_RequireTextbookDevelopment', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireTextbookDevelopment] (
    [ID]                 uniqueidentifier NOT NULL PRIMARY KEY,
    [Company]            nvarchar(64)     NULL,
    [CompanyName]        nvarchar(128)    NULL,
    [TextbookName]       nvarchar(128)    NULL,
    [Content]            nvarchar(max)    NULL,
    [Suitable]           nvarchar(256)    NULL,
    [TextbookFormat]     nvarchar(64)     NULL,
    [DevelopmentTime]    nvarchar(64)     NULL,
    [DevelopmentForm]    nvarchar(64)     NULL,
    [YearInfo]           int              NOT NULL,
    [Popularize]         int              NOT NULL,
    [LeadDepartment]     nvarchar(128)    NULL,
    [EditorInChief]      nvarchar(64)     NULL,
    [ParticipatingUnit]  nvarchar(256)    NULL,
    [AuditState]         int              NOT NULL,
    [Creator]            nvarchar(32)     NULL,
    [AddTime]            datetime         NOT NULL,
    [UpdatePerson]       nvarchar(32)     NULL,
    [UpdateTime]         datetime         NULL,
    [DelSign]            int              NOT NULL,
    [ViewFormId]         uniqueidentifier NOT NULL,
    [EditFormId]         uniqueidentifier NOT NULL,
    [ExtendData]         nvarchar(max)    NULL
)
GO
