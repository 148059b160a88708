-- 机房/教室类型（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ComputerRoom/RoomType）
IF OBJECT_ID(N'dbo.tdTraMS_Computer_RoomType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Computer_RoomType] (
    [RoomTypeID]    uniqueidentifier NOT NULL PRIMARY KEY,
    [RoomTypeName]  nvarchar(128)    NULL,
    [IsEnable]      int              NOT NULL,
    [OrderNum]      int              NOT NULL,
    [Creator]       varchar(32)      NULL,
    [CreateTime]    datetime         NOT NULL,
    [UpdateUser]    varchar(32)      NULL,
    [UpdateTime]    datetime         NULL,
    [DeleteSign]    int              NOT NULL
)
GO
