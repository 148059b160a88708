-- 内部教师的类型与级别（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Teacher/TeacherExtend）
IF OBJECT_ID(N'dbo.tdTraMS_Teacher_Extend', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Teacher_Extend] (
    [ExtendId]     uniqueidentifier NULL,
    [InTeacherId]  uniqueidentifier NOT NULL,
    [TypeId]       uniqueidentifier NOT NULL,
    [LevelId]      uniqueidentifier NOT NULL,
    [Creator]      nvarchar(32) NULL,
    [AddTime]      datetime NOT NULL,
    [UpdatePerson] nvarchar(32) NULL,
    [UpdateTime]   datetime NULL,
    [DelSign]      int NOT NULL DEFAULT 0
)
GO
