-- 费用领取记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Cost/CollectionRecord）
IF OBJECT_ID(N'dbo.tdTraMS_CollectionRecord', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CollectionRecord] (
    [Id]         uniqueidentifier NOT NULL PRIMARY KEY,
    [PayeeId]    uniqueidentifier NULL,
    [Year]       int NOT NULL,
    [DeleteSign] int NOT NULL,
    [Creator]    varchar(32) NULL,
    [CreateTime] datetime NOT NULL,
    [UpdateUser] varchar(32) NULL,
    [UpdateTime] datetime NULL
)
GO
