-- 年度计划方案明细（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/PlanSchemeDetail）
IF OBJECT_ID(N'dbo.tdTraMS_PlanSchemeDetail', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanSchemeDetail] (
    [PlanSchemeDetailId] uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanSchemeId]      uniqueidentifier NOT NULL,
    [Name]              nvarchar(128)    NULL,
    [ApplyUnitId]       varchar(128)     NULL,
    [ImpleUnitId]       varchar(128)     NULL,
    [FileId]            uniqueidentifier NULL,
    [Remark]            nvarchar(1024)   NULL,
    [Creator]           varchar(32)      NULL,
    [AddTime]           datetime         NOT NULL,
    [DelSign]           int              NOT NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(32)      NULL
)
GO
