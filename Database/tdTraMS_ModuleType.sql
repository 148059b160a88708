-- 模块类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Summary/ModuleType）
IF OBJECT_ID(N'dbo.tdTraMS_ModuleType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_ModuleType] (
    [MoudleId]           uniqueidentifier NOT NULL PRIMARY KEY,
    [MoudleCode]         int              NOT NULL,
    [MoudleName]         varchar(126)     NULL,
    [Remark]             varchar(256)     NULL,
    [IsNeedCompanyType]  int              NOT NULL,
    [AddTime]            datetime         NOT NULL,
    [Creator]            varchar(64)      NULL,
    [UpdateTime]         datetime         NULL,
    [UpdatePerson]       varchar(64)      NULL,
    [DelSign]            int              NOT NULL
)
GO
