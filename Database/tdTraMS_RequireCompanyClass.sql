-- 单位办班需求（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, RequireCompanyClass）
IF OBJECT_ID(N'dbo.tdTraMS_RequireCompanyClass', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireCompanyClass] (
    [ID]             uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjectName]    nvarchar(64)     NULL,
    [YearInfo]       int              NOT NULL,
    [Company]        varchar(32)      NULL,
    [TrainNum]       int              NOT NULL,
    [TrainObject]    nvarchar(64)     NULL,
    [ViewFormId]     uniqueidentifier NOT NULL,
    [EditFormId]     uniqueidentifier NOT NULL,
    [ExtendData]     text             NULL,
    [AuditState]     int              NULL,
    [Creator]        nvarchar(32)     NULL,
    [AddTime]        datetime         NOT NULL,
    [UpdateTime]     datetime         NULL,
    [UpdatePerson]   varchar(32)      NULL,
    [DelSign]        int              NOT NULL,
    [TargetCompany]  varchar(32)      NULL
)
GO
