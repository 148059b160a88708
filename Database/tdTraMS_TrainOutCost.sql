-- 外训费用明细（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOutCost）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutCost', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutCost] (
    [TrainOutCostId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainOutEmpInfoId] uniqueidentifier NOT NULL,
    [CostTypeId]        uniqueidentifier NULL,
    [Cost]              decimal(18,2) NULL,
    [Creator]           varchar(32) NULL,
    [AddTime]           datetime NOT NULL,
    [UpdatePerson]      varchar(32) NULL,
    [UpdateTime]        datetime NULL,
    [DelSign]           int NOT NULL
)
GO
