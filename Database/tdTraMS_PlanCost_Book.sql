-- 计划费用-教材 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanCost/Book)
IF OBJECT_ID(N'dbo.tdTraMS_PlanCost_Book', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanCost_Book] (
    [MaterialId]             uniqueidentifier NOT NULL PRIMARY KEY,
    [Year]                   int NULL,
    [ProjType]               int NULL,
    [ProjId]                 uniqueidentifier NULL,
    [Press]                  varchar(256) NULL,
    [Name]                   varchar(256) NULL,
    [Cost]                   decimal(18, 2) NULL,
    [Number]                 int NULL,
    [Remark]                 nvarchar(max) NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
