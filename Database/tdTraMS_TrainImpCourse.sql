-- 培训班课程（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainImplement/TrainImpCourse）
IF OBJECT_ID(N'dbo.tdTraMS_TrainImpCourse', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainImpCourse] (
    [TrainCourseId]      uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainImpId]         uniqueidentifier NOT NULL,
    [CourseName]         nvarchar(218) NULL,
    [BeginTime]          datetime NULL,
    [EndTime]            datetime NULL,
    [TeacherId]          nvarchar(64) NULL,
    [TeacherName]        nvarchar(64) NULL,
    [TeacherType]        int NULL,
    [CountClassHour]     decimal(18,2) NOT NULL,
    [Cost]               decimal(18,2) NOT NULL,
    [SourceRemuneration] nvarchar(16) NULL,
    [Remark]             nvarchar(256) NULL,
    [Orders]             int NOT NULL,
    [Creator]            varchar(32) NULL,
    [AddTime]            datetime NOT NULL,
    [UpdatePerson]       varchar(32) NULL,
    [UpdateTime]         datetime NULL,
    [DelSign]            int NOT NULL,
    [Year]               int NOT NULL,
    [CourseCourseware]   nvarchar(2048) NULL,
    [WorkType]           int NULL,
    [TeacherTypeId]      uniqueidentifier NULL,
    [TeacherLevelId]     uniqueidentifier NULL,
    [EvaluationScore]    decimal(18,2) NULL
)
GO
