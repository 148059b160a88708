-- 培训外出结业（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOutNew/TrainOutResultNew）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutResultNew', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutResultNew] (
    [TrainOutResultId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainOutId]     uniqueidentifier NOT NULL,
    [ProjCompany]    varchar(100) NULL,
    [Treaty]         int NULL,
    [TrainDay]       int NULL,
    [TrainType]      varchar(32) NULL,
    [AuditState]     int NOT NULL,
    [Creator]        varchar(32) NULL,
    [AddTime]        datetime NOT NULL,
    [UpdatePerson]   varchar(32) NULL,
    [UpdateTime]     datetime NULL,
    [DelSign]        int NOT NULL,
    [ViewFormId]     uniqueidentifier NOT NULL,
    [EditFormId]     uniqueidentifier NOT NULL,
    [ExtendData]     nvarchar(max) NULL,
    [UserType]       varchar(100) NULL,
    [BeginTime]      datetime NULL,
    [EndTime]        datetime NULL,
    [ActualCost]     decimal(18,2) NOT NULL,
    [CountClassHour] decimal(18,2) NULL
)
GO
