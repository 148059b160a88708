-- 培训类型表（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Common/TrainType）
IF OBJECT_ID(N'dbo.tdTraMS_TrainType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainType] (
    [ID]          uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainType]   nvarchar(128) NULL,
    [Remark]      nvarchar(512) NULL,
    [Creator]     varchar(32) NULL,
    [AddDate]     datetime NULL,
    [DelSign]     int NOT NULL DEFAULT 0,
    [ExtendData]  xml NULL,
    [Year]        int NULL,
    [ViewFormId]  uniqueidentifier NOT NULL,
    [EditFormId]  uniqueidentifier NOT NULL
)
GO
