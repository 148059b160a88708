-- 课酬领取（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, SalaryReceive）
IF OBJECT_ID(N'dbo.tdTraMS_SalaryReceive', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_SalaryReceive] (
    [Id]          uniqueidentifier NOT NULL PRIMARY KEY,
    [DeleteSign]  int              NOT NULL,
    [Creator]     varchar(32)      NULL,
    [CreateTime]  datetime         NOT NULL,
    [UpdateUser]  varchar(32)      NULL,
    [UpdateTime]  datetime         NULL,
    [Year]        int              NULL,
    [Cost]        decimal(18,2)    NULL,
    [Username]    varchar(32)      NULL,
    [RealName]    varchar(32)      NULL,
    [OrderNum]    int              NULL,
    [CostID]      uniqueidentifier NULL
)
GO
