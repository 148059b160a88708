-- 机房座位（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ComputerRoom/Seat）
IF OBJECT_ID(N'dbo.tdTraMS_Computer_Seat', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Computer_Seat] (
    [SeatID]         uniqueidentifier NOT NULL PRIMARY KEY,
    [RoomID]         uniqueidentifier NOT NULL,
    [SeatName]       nvarchar(64)     NULL,
    [SearColumnNum]  int              NOT NULL,
    [SeatRowNum]     int              NOT NULL,
    [DeleteSign]     int              NOT NULL,
    [Creator]        varchar(32)      NULL,
    [CreateTime]     datetime         NOT NULL,
    [UpdateUser]     varchar(32)      NULL,
    [UpdateTime]     datetime         NULL
)
GO
