-- 月月练兵参培人员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, MonthlyTraining/TrainingParticipants）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingParticipants', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingParticipants] (
    [ParticipantsId] uniqueidentifier NOT NULL PRIMARY KEY,
    [StudentId]      varchar(32) NULL,
    [StudentName]    nvarchar(100) NULL,
    [Company]        varchar(100) NULL,
    [CompanyName]    nvarchar(200) NULL,
    [TrainingTime]   datetime NULL,
    [Score]          decimal(18,2) NULL,
    [ProjId]         uniqueidentifier NOT NULL,
    [Source]         int NOT NULL,
    [Creator]        varchar(32) NULL,
    [AddTime]        datetime NOT NULL,
    [UpdatePerson]   varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [DelSign]        int NOT NULL
)
GO
