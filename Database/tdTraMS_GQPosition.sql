-- tdTraMS_GQPosition（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/GQPosition；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_GQPosition', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_GQPosition] (
    [PositionId]           uniqueidentifier NOT NULL PRIMARY KEY,
    [PositionName]         nvarchar(64) NULL,
    [PositionType]         nvarchar(32) NULL,
    [Validate]             int NULL,
    [Creator]              varchar(32) NULL,
    [CreateTime]           datetime NULL,
    [UpdateUser]           varchar(32) NULL,
    [UpdateTime]           datetime NULL,
    [DeleteSign]           int NULL,
    [Company]              varchar(32) NULL,
    [CompanyName]          nvarchar(32) NULL,
    [DeviceName]           nvarchar(256) NULL,
    [Type]                 int NULL
)
GO
