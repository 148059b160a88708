-- 年度计划分解（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, YearResolve/YearResolve）
IF OBJECT_ID(N'dbo.tdTraMS_YearResolve', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_YearResolve] (
    [PlanResolveId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanDetailId]   uniqueidentifier NOT NULL,
    [Creator]        varchar(32) NULL,
    [AddTime]        datetime NOT NULL,
    [UpdateTime]     datetime NULL,
    [UpdatePerson]   varchar(32) NULL,
    [DelSign]        int NOT NULL,
    [ChanrgerId]     varchar(32) NULL,
    [PeriodNum]      int NOT NULL,
    [OrderNumber]    int NULL
)
GO
