-- 短信发送记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Sms/SmsSendRecord）
IF OBJECT_ID(N'dbo.tdTraMS_SmsSendRecord', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_SmsSendRecord] (
    [RecordId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [PeriodTime]  int NOT NULL,
    [Content]     nvarchar(max) NULL,
    [ModelsId]    uniqueidentifier NOT NULL,
    [Models]      nvarchar(64) NULL,
    [Username]    varchar(32) NULL,
    [IsSuccess]   int NOT NULL,
    [DeleteSign]  int NOT NULL,
    [Creator]     varchar(32) NULL,
    [CreateTime]  datetime NOT NULL,
    [UpdateUser]  varchar(32) NULL,
    [UpdateTime]  datetime NULL
)
GO
