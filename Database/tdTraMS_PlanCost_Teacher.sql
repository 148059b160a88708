-- 计划费用-课程的授课老师 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanCost/Teacher)
IF OBJECT_ID(N'dbo.tdTraMS_PlanCost_Teacher', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanCost_Teacher] (
    [Id]                     uniqueidentifier NOT NULL PRIMARY KEY,
    [Year]                   int NULL,
    [ProjType]               int NULL,
    [ProjId]                 uniqueidentifier NULL,
    [Period]                 int NULL,
    [CourseId]               uniqueidentifier NULL,
    [ClassHour]              decimal(18, 2) NULL,
    [Cost]                   decimal(18, 2) NULL,
    [ISExternal]             int NULL,
    [TeacherId]              varchar(256) NULL,
    [TeacherName]            nvarchar(max) NULL,
    [JobTitle]               nvarchar(max) NULL,
    [Job]                    nvarchar(max) NULL,
    [Qualification]          nvarchar(max) NULL,
    [TeacherType]            uniqueidentifier NULL,
    [TeacherLevel]           uniqueidentifier NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
