-- 教师级别（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Teacher/LevelType）
IF OBJECT_ID(N'dbo.tdTraMS_Teacher_LevelType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Teacher_LevelType] (
    [LevelTypeId]          uniqueidentifier NOT NULL PRIMARY KEY,
    [TypeId]               uniqueidentifier NOT NULL,
    [TeacherTypeName]      nvarchar(100) NULL,
    [LevelTypeName]        nvarchar(100) NULL,
    [OrderNum]             int NOT NULL DEFAULT 0,
    [ClassHourStandard]    decimal(18,2) NOT NULL DEFAULT 0,
    [ClassCostStandard]    decimal(18,2) NOT NULL DEFAULT 0,
    [OutClassCostStandard] decimal(18,2) NULL,
    [Creator]              varchar(32) NULL,
    [AddTime]              datetime NOT NULL,
    [UpdatePerson]         varchar(32) NULL,
    [UpdateTime]           datetime NULL,
    [DelSign]              int NOT NULL DEFAULT 0
)
GO
