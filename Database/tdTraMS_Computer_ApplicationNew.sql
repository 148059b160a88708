-- 机房/教室预约申请单（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ComputerRoom/ApplicationNew）
IF OBJECT_ID(N'dbo.tdTraMS_Computer_ApplicationNew', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Computer_ApplicationNew] (
    [ApplicationNewID]    uniqueidentifier NOT NULL,
    [ApplicationNewName]  nvarchar(128)    NULL,
    [ApplicationID]       uniqueidentifier NOT NULL,
    [ApplicanttId]        varchar(64)      NULL,
    [ApplicanttName]      varchar(64)      NULL,
    [Company]             varchar(256)     NULL,
    [CompanyName]         nvarchar(128)    NULL,
    [Phone]               nvarchar(32)     NULL,
    [Remark]              nvarchar(max)    NULL,
    [Creator]             varchar(32)      NULL,
    [CreateTime]          datetime         NOT NULL,
    [UpdateUser]          varchar(32)      NULL,
    [UpdateTime]          datetime         NULL,
    [AuditState]          int              NULL,
    [DeleteSign]          int              NOT NULL,
    [ViewFormId]          uniqueidentifier NOT NULL,
    [EditFormId]          uniqueidentifier NOT NULL,
    [ExtendData]          xml              NULL
)
GO
