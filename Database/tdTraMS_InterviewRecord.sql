-- 年度计划的调研记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/InterviewRecord）
IF OBJECT_ID(N'dbo.tdTraMS_InterviewRecord', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_InterviewRecord] (
    [InterviewId]       uniqueidentifier NOT NULL PRIMARY KEY,
    [ClassName]         varchar(256)     NULL,
    [Remarks]           varchar(1024)    NULL,
    [AuditState]        int              NOT NULL,
    [Creator]           varchar(32)      NULL,
    [AddTime]           datetime         NOT NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(32)      NULL,
    [DelSign]           int              NOT NULL,
    [PlanYearId]        uniqueidentifier NOT NULL,
    [Appendix]          varchar(1024)    NULL
)
GO
