-- 单位类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/CompanyType）
IF OBJECT_ID(N'dbo.tdTraMS_CompanyType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CompanyType] (
    [CompanyTypeId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [CompanyTypeCode]  varchar(32)      NULL,
    [CompanyTypeName]  varchar(126)     NULL,
    [Remark]           varchar(256)     NULL,
    [AddTime]          datetime         NOT NULL,
    [Creator]          varchar(64)      NULL,
    [UpdateTime]       datetime         NULL,
    [UpdatePerson]     varchar(64)      NULL,
    [DelSign]          int              NOT NULL
)
GO
