-- 培训通知（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/TrainingNotice）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingNotice', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingNotice] (
    [TrainingNoticeId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [Company] varchar(32) NULL,
    [AuditState] int NOT NULL,
    [TrainingPurpose] nvarchar(520) NULL,
    [TrainingContent] nvarchar(520) NULL,
    [TrainingObjectHead] nvarchar(520) NULL,
    [TrainingObjectTail] nvarchar(520) NULL,
    [TrainingTeachers] nvarchar(520) NULL,
    [TrainingTime] nvarchar(520) NULL,
    [TrainingLocation] nvarchar(520) NULL,
    [RegistrationInstructions] nvarchar(520) NULL,
    [ApplicationDepartment] nvarchar(520) NULL,
    [NoticeTime] datetime NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL,
    [ViewFormId] uniqueidentifier NOT NULL,
    [EditFormId] uniqueidentifier NOT NULL,
    [ExtendData] xml NULL
)
GO
