-- 计划费用-其它费用 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanCost/RestsCost)
IF OBJECT_ID(N'dbo.tdTraMS_PlanCost_RestsCost', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanCost_RestsCost] (
    [Id]                     uniqueidentifier NOT NULL PRIMARY KEY,
    [Year]                   int NULL,
    [ProjType]               int NULL,
    [ProjId]                 uniqueidentifier NULL,
    [CostTypeId]             uniqueidentifier NULL,
    [OneCost]                decimal(18, 2) NULL,
    [Number]                 int NULL,
    [Remark]                 nvarchar(max) NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
