-- 模块和业务类型、可选单位类型关联（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/MTC_Association）
IF OBJECT_ID(N'dbo.tdTraMS_MTC_Association', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_MTC_Association] (
    [MTCAssociationId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [LevelTypeId]       uniqueidentifier NOT NULL,
    [MoudleId]          uniqueidentifier NOT NULL,
    [MoudleCode]        int              NOT NULL,
    [CompanyType]       varchar(32)      NULL,
    [SpecialCompanyId]  varchar(126)     NULL,
    [AuditTypeId]       uniqueidentifier NOT NULL,
    [IsSummary]         int              NOT NULL,
    [AddTime]           datetime         NOT NULL,
    [Creator]           varchar(64)      NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(64)      NULL,
    [DelSign]           int              NOT NULL
)
GO
