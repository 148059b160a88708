-- 计划费用-外聘教师使用 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanCost/ExTeacherUse)
IF OBJECT_ID(N'dbo.tdTraMS_PlanCost_ExTeacherUse', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanCost_ExTeacherUse] (
    [Id]                     uniqueidentifier NOT NULL PRIMARY KEY,
    [Year]                   int NULL,
    [ProjType]               int NULL,
    [ProjId]                 uniqueidentifier NULL,
    [TeacherId]              uniqueidentifier NULL,
    [TeacherName]            nvarchar(max) NULL,
    [CompanyId]              nvarchar(max) NULL,
    [TrainTimeB]             datetime NULL,
    [TrainTimeE]             datetime NULL,
    [ClassHour]              decimal(18, 2) NULL,
    [ClassCost]              decimal(18, 2) NULL,
    [PayType]                int NULL,
    [IsCopy]                 int NULL,
    [AuditState]             int NULL,
    [Remark]                 nvarchar(max) NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
