-- 外送培训（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/Outsidetraining）
IF OBJECT_ID(N'dbo.tdTraMS_Outsidetraining', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Outsidetraining] (
    [ID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [OtherCost]   decimal(18,2) NOT NULL,
    [TrainDays]   int NOT NULL,
    [TrainHours]  decimal(18,2) NOT NULL,
    [ApplyType]   nvarchar(50) NULL,
    [ActualCost]  decimal(18,2) NOT NULL,
    [TotalCost]   int NOT NULL,
    [DelSign]     int NOT NULL,
    [ApplyId]     varchar(64) NULL,
    [AddTime]     datetime NOT NULL,
    [UpdateTime]  datetime NULL,
    [TrainOutId]  uniqueidentifier NOT NULL
)
GO
