-- 培训类型明细（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Common/TrainTypeDetail）
IF OBJECT_ID(N'dbo.tdTraMS_TrainTypeDetail', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainTypeDetail] (
    [ID]        uniqueidentifier NOT NULL PRIMARY KEY,
    [TypeID]    uniqueidentifier NOT NULL,
    [Name]      nvarchar(128) NULL,
    [OrderNum]  int NULL
)
GO
