-- 培训总结计划类型的教师（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainingSummary/TypeTeacher）
IF OBJECT_ID(N'dbo.tdTraMS_Summary_TypeTeacher', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Summary_TypeTeacher] (
    [TypeTeacherId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanTypeId]     uniqueidentifier NOT NULL,
    [TeacherId]      nvarchar(128)    NULL,
    [TeacherName]    nvarchar(128)    NULL,
    [OrderNum]       int              NOT NULL,
    [YearInfo]       int              NOT NULL,
    [Creator]        nvarchar(64)     NULL,
    [AddTime]        datetime         NOT NULL,
    [UpdatePerson]   nvarchar(64)     NULL,
    [UpdateTime]     datetime         NULL,
    [DelSign]        int              NOT NULL
)
GO
