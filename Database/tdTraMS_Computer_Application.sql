-- 机房/教室使用申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ComputerRoom/Application）
IF OBJECT_ID(N'dbo.tdTraMS_Computer_Application', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Computer_Application] (
    [ApplicationID]     uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationName]   nvarchar(128)    NULL,
    [ApplicationNewID]  uniqueidentifier NULL,
    [RoomTypeID]        uniqueidentifier NULL,
    [RelatedID]         uniqueidentifier NULL,
    [CompanyID]         varchar(256)     NULL,
    [CompanyName]       nvarchar(128)    NULL,
    [PurposeType]       int              NULL,
    [TimeBegin]         datetime         NOT NULL,
    [TimeEnd]           datetime         NOT NULL,
    [Duration]          int              NOT NULL,
    [Status]            int              NULL,
    [AuditState]        int              NULL,
    [CountTerm]         int              NULL,
    [Remark]            nvarchar(max)    NULL,
    [DeleteSign]        int              NOT NULL,
    [Creator]           varchar(32)      NULL,
    [CreateTime]        datetime         NOT NULL,
    [UpdateUser]        varchar(32)      NULL,
    [UpdateTime]        datetime         NULL,
    [SeatNum]           int              NULL
)
GO
