-- 导师带徒：徒弟信息（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/Apprentice）
IF OBJECT_ID(N'dbo.tdTraMS_TrainApperntice_Apprentice', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainApperntice_Apprentice] (
    [AppernticeID] uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationID] uniqueidentifier NOT NULL,
    [UserName] varchar(32) NULL,
    [Name] nvarchar(32) NULL,
    [CompanyID] varchar(128) NULL,
    [Sex] nvarchar(2) NULL,
    [BornTime] datetime NULL,
    [JoinTime] datetime NULL,
    [Degree] nvarchar(32) NULL,
    [Political] nvarchar(32) NULL,
    [Job] nvarchar(32) NULL,
    [JLV] nvarchar(32) NULL,
    [Post] nvarchar(64) NULL,
    [Remark] nvarchar(256) NULL,
    [ExamApplicationID] uniqueidentifier NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NOT NULL,
    [ViewFormId] uniqueidentifier NULL,
    [EditFormId] uniqueidentifier NULL
)
GO
