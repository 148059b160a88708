-- 报名表单（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, StuForm）
IF OBJECT_ID(N'dbo.tdTraMS_StuForm', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_StuForm] (
    [ID] uniqueidentifier NOT NULL PRIMARY KEY,
    [StuID] uniqueidentifier NULL,
    [AuditState] int NULL,
    [Creator] nvarchar(32) NULL,
    [AddTime] datetime NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NULL,
    [ApplyForm] int NULL,
    [LevelPlanId] uniqueidentifier NULL,
    [MoudleCode] varchar(32) NULL,
    [ProjType] int NULL
)
GO
