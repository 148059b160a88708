-- 机房/教室占用记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ComputerRoom/RoomRecord）
IF OBJECT_ID(N'dbo.tdTraMS_Computer_RoomRecord', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Computer_RoomRecord] (
    [RoomRecordID]   uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationID]  uniqueidentifier NULL,
    [RoomID]         uniqueidentifier NULL,
    [StartTime]      datetime         NOT NULL,
    [StopTime]       datetime         NOT NULL,
    [DateFormat]     varchar(16)      NULL,
    [MaxCount]       int              NOT NULL,
    [NowCount]       int              NULL,
    [CurTerm]        int              NULL,
    [UseClass]       nvarchar(128)    NULL,
    [PurposeType]    int              NULL,
    [Remark]         nvarchar(max)    NULL,
    [Status]         int              NULL,
    [DeleteSign]     int              NOT NULL,
    [Creator]        varchar(32)      NULL,
    [CreateTime]     datetime         NOT NULL,
    [UpdateUser]     varchar(32)      NULL,
    [UpdateTime]     datetime         NULL,
    [Period]         nvarchar(16)     NULL
)
GO
