-- 岗位持证需求（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Requirement/JobCertificate）
IF OBJECT_ID(N'dbo.tdTraMS_Require_JobCertificate', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Require_JobCertificate] (
    [ID]            uniqueidentifier NOT NULL PRIMARY KEY,
    [YearInfo]      int              NOT NULL,
    [Company]       varchar(32)      NULL,
    [DeviceName]    nvarchar(128)    NULL,
    [GetCardNum]    int              NOT NULL,
    [ReCardNum]     int              NOT NULL,
    [ViewFormId]    uniqueidentifier NOT NULL,
    [EditFormId]    uniqueidentifier NOT NULL,
    [ExtendData]    text             NULL,
    [AuditState]    int              NULL,
    [Creator]       varchar(32)      NULL,
    [AddTime]       datetime         NOT NULL,
    [UpdateTime]    datetime         NULL,
    [UpdatePerson]  varchar(32)      NULL,
    [DelSign]       int              NOT NULL,
    [Remark]        nvarchar(256)    NULL
)
GO
