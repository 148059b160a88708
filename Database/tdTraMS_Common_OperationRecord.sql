-- 操作记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Common/OperationRecord）
IF OBJECT_ID(N'dbo.tdTraMS_Common_OperationRecord', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Common_OperationRecord] (
    [Id]            uniqueidentifier NOT NULL PRIMARY KEY,
    [Year]          int              NOT NULL,
    [ProjType]      int              NOT NULL,
    [ProjId]        uniqueidentifier NOT NULL,
    [Proj2Id]       uniqueidentifier NULL,
    [StepId]        uniqueidentifier NOT NULL,
    [State]         int              NOT NULL,
    [Msg]           nvarchar(128)    NULL,
    [UpdateTime]    datetime         NULL,
    [UpdatePerson]  varchar(32)      NULL,
    [Creator]       varchar(32)      NULL,
    [AddTime]       datetime         NOT NULL,
    [DelSign]       int              NOT NULL
)
GO
