-- 培训计划学员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Plan/TrainingStudent）
IF OBJECT_ID(N'dbo.tdTraMS_Plan_TrainingStudent', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Plan_TrainingStudent] (
    [StudentId]  uniqueidentifier NOT NULL,
    [PlanId]     uniqueidentifier NOT NULL,
    [Username]   varchar(32) NULL,
    [Name]       varchar(64) NULL,
    [Source]     int NULL,
    [Year]       int NULL,
    [Months]     int NULL,
    PRIMARY KEY ([StudentId], [PlanId])
)
GO
