-- 报名申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/StuApply）
IF OBJECT_ID(N'dbo.tdTraMS_StuApply', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_StuApply] (
    [ID] uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjID] uniqueidentifier NULL,
    [ProjType] int NULL,
    [Name] nvarchar(128) NULL,
    [CourseTime] int NULL,
    [TrainObject] nvarchar(128) NULL,
    [EndTime] datetime NULL,
    [StartTme] datetime NULL,
    [Place] nvarchar(128) NULL,
    [TrainSTime] datetime NULL,
    [ChargerId] varchar(64) NULL,
    [ChargerPhone] varchar(32) NULL,
    [State] int NULL,
    [Creator] nvarchar(32) NULL,
    [AddTime] datetime NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NULL,
    [TrainInfo] nvarchar(128) NULL,
    [IsApplyNum] int NULL,
    [ApplyNum] int NULL,
    [TrainETime] datetime NULL,
    [Company] varchar(32) NULL,
    [LevelPlanId] uniqueidentifier NULL,
    [MoudleCode] varchar(32) NULL,
    [Examine] varchar(32) NULL
)
GO
