-- 年度计划明细的开班（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/PlanYearRunClass）
IF OBJECT_ID(N'dbo.tdTraMS_PlanYearRunClass', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanYearRunClass] (
    [RunClassId]        uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanYearId]        uniqueidentifier NOT NULL,
    [PlanYearDetailId]  uniqueidentifier NOT NULL,
    [RunClassState]     int              NOT NULL,
    [Creator]           varchar(32)      NULL,
    [AddTime]           datetime         NOT NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(32)      NULL,
    [DelSign]           int              NOT NULL
)
GO
