-- 外训课程（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOutCourse）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutCourse', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutCourse] (
    [TrainOutCourseId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainOutEmpInfoId] uniqueidentifier NOT NULL,
    [CourseName]        nvarchar(200) NULL,
    [CourseContent]     nvarchar(max) NULL,
    [ClassHour]         decimal(18,2) NOT NULL,
    [TeacherName]       nvarchar(100) NULL,
    [TeacherCompany]    nvarchar(200) NULL,
    [Creator]           varchar(32) NULL,
    [AddTime]           datetime NOT NULL,
    [UpdatePerson]      varchar(32) NULL,
    [UpdateTime]        datetime NULL,
    [DelSign]           int NOT NULL,
    [BeginTime]         datetime NULL,
    [EndTime]           datetime NULL
)
GO
