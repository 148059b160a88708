-- 费用项类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Common/CostType）
IF OBJECT_ID(N'dbo.tdTraMS_Common_CostType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Common_CostType] (
    [TypeID]         uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjType]       int NOT NULL,
    [TypeName]       varchar(32) NULL,
    [Mulit]          int NOT NULL,
    [OrderNum]       int NOT NULL,
    [creator]        varchar(32) NULL,
    [add_time]       datetime NOT NULL,
    [update_time]    datetime NULL,
    [update_person]  varchar(32) NULL,
    [del_sign]       int NOT NULL
)
GO
