-- 线下培训（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Profile/OfflineTrain）
IF OBJECT_ID(N'dbo.tdTraMS_OfflineTrain', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_OfflineTrain] (
    [ID]                uniqueidentifier NOT NULL PRIMARY KEY,
    [Username]          varchar(32) NULL,
    [OfflineTrainName]  nvarchar(128) NULL,
    [CountTerm]         int NULL,
    [ClassHour]         decimal(18, 2) NULL,
    [StartTime]         datetime NULL,
    [StopTime]          datetime NULL,
    [UpdateTime]        datetime NULL,
    [DelSign]           int NULL,
    [AddTime]           datetime NULL,
    [Updater]           varchar(32) NULL,
    [EditFormId]        uniqueidentifier NULL,
    [ViewFormId]        uniqueidentifier NULL,
    [ExtendData]        xml NULL,
    [Creator]           varchar(32) NULL,
    [FinishGrade]       float NULL
)
GO
