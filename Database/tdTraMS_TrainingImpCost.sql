-- 培训班费用（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainingImpCost）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingImpCost', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingImpCost] (
    [TrainingCostId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainImpId]     uniqueidentifier NOT NULL,
    [CostTypeId]     uniqueidentifier NULL,
    [Cost]           decimal(18,2) NULL,
    [Remark]         nvarchar(256) NULL,
    [Creator]        varchar(32) NULL,
    [AddTime]        datetime NOT NULL,
    [UpdatePerson]   varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [DelSign]        int NOT NULL,
    [Year]           int NOT NULL,
    [PayeeId]        varchar(32) NULL,
    [PayeeName]      nvarchar(32) NULL
)
GO
