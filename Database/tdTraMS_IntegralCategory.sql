-- 积分类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Integral/IntegralCategory）
IF OBJECT_ID(N'dbo.tdTraMS_IntegralCategory', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_IntegralCategory] (
    [ID]        int NOT NULL PRIMARY KEY,
    [ParentId]  int NULL,
    [Name]      nvarchar(64) NULL,
    [Remark]    nvarchar(256) NULL
)
GO
