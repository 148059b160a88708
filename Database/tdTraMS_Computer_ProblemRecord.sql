-- 机房问题记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ComputerRoom/ProblemRecord）
IF OBJECT_ID(N'dbo.tdTraMS_Computer_ProblemRecord', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Computer_ProblemRecord] (
    [ID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [RoomID]      uniqueidentifier NOT NULL,
    [RoomName]    nvarchar(64)     NULL,
    [Info]        nvarchar(max)    NULL,
    [Type]        int              NULL,
    [ViewFormId]  uniqueidentifier NOT NULL,
    [EditFormId]  uniqueidentifier NOT NULL,
    [ExtendData]  nvarchar(max)    NULL,
    [DeleteSign]  int              NOT NULL,
    [Creator]     varchar(32)      NULL,
    [CreateTime]  datetime         NOT NULL,
    [UpdateUser]  varchar(32)      NULL,
    [UpdateTime]  datetime         NULL,
    [isView]      int              NULL,
    [AuditState]  int              NULL
)
GO
