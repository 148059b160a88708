-- 课程安排（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingCourseArrangement）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingCourseArrangement', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingCourseArrangement] (
    [TrainingCourseId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [CourseTitle] nvarchar(256) NULL,
    [BeginTime] datetime NOT NULL,
    [EndTime] datetime NOT NULL,
    [TeacherId] nvarchar(256) NULL,
    [TeacherName] nvarchar(256) NULL,
    [TeacherType] int NOT NULL,
    [SourceRemuneration] nvarchar(256) NULL,
    [CountClassHour] decimal(18,2) NOT NULL,
    [ClassRemuneration] decimal(18,2) NOT NULL,
    [Remark] nvarchar(256) NULL,
    [Orders] int NOT NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL,
    [CourseCourseware] nvarchar(max) NULL,
    [TeacherTypeId] uniqueidentifier NULL,
    [TeacherLevelId] uniqueidentifier NULL
)
GO
