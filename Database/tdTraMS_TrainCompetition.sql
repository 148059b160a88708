-- 培训竞赛档案（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Profile/TrainCompetition）
IF OBJECT_ID(N'dbo.tdTraMS_TrainCompetition', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainCompetition] (
    [ID]             uniqueidentifier NOT NULL PRIMARY KEY,
    [Username]       varchar(32) NULL,
    [MatchTime]      datetime NULL,
    [Result]         varchar(128) NULL,
    [MatchName]      varchar(128) NULL,
    [CompanyAddress] varchar(256) NULL,
    [Creator]        varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [DelSign]        int NOT NULL DEFAULT 0,
    [AddTime]        datetime NULL,
    [Updater]        varchar(32) NULL,
    [EditFormId]     uniqueidentifier NULL,
    [ViewFormId]     uniqueidentifier NULL,
    [ExtendData]     xml NULL
)
GO
