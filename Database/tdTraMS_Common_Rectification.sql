-- 整改意见（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Common/Rectification）
IF OBJECT_ID(N'dbo.tdTraMS_Common_Rectification', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Common_Rectification] (
    [RecitifiedId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjType]      int              NOT NULL,
    [YearInfo]      int              NOT NULL,
    [AuditNodeId]   uniqueidentifier NOT NULL,
    [ProjId]        uniqueidentifier NOT NULL,
    [ProjId2]       uniqueidentifier NULL,
    [Reason]        nvarchar(256)    NULL,
    [IsRead]        int              NOT NULL,
    [UpdateTime]    datetime         NULL,
    [UpdatePerson]  varchar(32)      NULL,
    [Creator]       varchar(32)      NULL,
    [AddTime]       datetime         NOT NULL,
    [DelSign]       int              NOT NULL
)
GO
