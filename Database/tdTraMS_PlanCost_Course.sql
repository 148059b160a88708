-- 计划费用-课程安排 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanCost/Course)
IF OBJECT_ID(N'dbo.tdTraMS_PlanCost_Course', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanCost_Course] (
    [CourseId]               uniqueidentifier NOT NULL PRIMARY KEY,
    [Year]                   int NULL,
    [ProjType]               int NULL,
    [ProjId]                 uniqueidentifier NULL,
    [Period]                 int NULL,
    [Name]                   varchar(256) NULL,
    [ClassHour]              decimal(18, 2) NULL,
    [Cost]                   decimal(18, 2) NULL,
    [TeachForm]              varchar(256) NULL,
    [BTime]                  datetime NULL,
    [ETime]                  datetime NULL,
    [Remark]                 nvarchar(max) NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
