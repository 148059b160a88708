-- 送外培训需求（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Requirement/DeliveryTrain）
IF OBJECT_ID(N'dbo.tdTraMS_Require_DeliveryTrain', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Require_DeliveryTrain] (
    [ID]            uniqueidentifier NOT NULL PRIMARY KEY,
    [YearInfo]      int              NOT NULL,
    [ProjectName]   nvarchar(64)     NULL,
    [Company]       varchar(32)      NULL,
    [TrainNum]      int              NOT NULL,
    [Join]          nvarchar(32)     NULL,
    [TrainType]     varchar(32)      NULL,
    [Cost]          decimal(18,2)    NOT NULL,
    [Remark]        nvarchar(256)    NULL,
    [ViewFormId]    uniqueidentifier NOT NULL,
    [EditFormId]    uniqueidentifier NOT NULL,
    [ExtendData]    text             NULL,
    [AuditState]    int              NULL,
    [Creator]       varchar(32)      NULL,
    [AddTime]       datetime         NOT NULL,
    [UpdateTime]    datetime         NULL,
    [UpdatePerson]  varchar(32)      NULL,
    [DelSign]       int              NOT NULL
)
GO
