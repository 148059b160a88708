-- 机房/教室（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ComputerRoom/Room）
IF OBJECT_ID(N'dbo.tdTraMS_Computer_Room', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Computer_Room] (
    [RoomID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [RoomName]        nvarchar(64)     NULL,
    [CompanyID]       varchar(256)     NULL,
    [CompanyName]     nvarchar(128)    NULL,
    [RowNum]          int              NOT NULL,
    [ColumnNum]       int              NOT NULL,
    [ManagerID]       varchar(64)      NULL,
    [ManagerName]     nvarchar(64)     NULL,
    [Address]         nvarchar(256)    NULL,
    [AvailableCount]  int              NOT NULL,
    [OrderNum]        int              NOT NULL,
    [ViewFormId]      uniqueidentifier NOT NULL,
    [EditFormId]      uniqueidentifier NOT NULL,
    [ExtendData]      text             NULL,
    [Remark]          nvarchar(max)    NULL,
    [DeleteSign]      int              NOT NULL,
    [Creator]         varchar(32)      NULL,
    [CreateTime]      datetime         NOT NULL,
    [UpdateUser]      varchar(32)      NULL,
    [UpdateTime]      datetime         NULL,
    [StartTime]       varchar(16)      NULL,
    [EndTime]         varchar(16)      NULL,
    [RoomTypeID]      uniqueidentifier NULL,
    [RoomTypeName]    nvarchar(64)     NULL
)
GO
