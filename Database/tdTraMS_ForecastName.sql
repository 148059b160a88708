-- 取证预测名单（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Prediction/ForecastName）
IF OBJECT_ID(N'dbo.tdTraMS_ForecastName', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_ForecastName] (
    [ID]                 uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]               nvarchar(128) NULL,
    [Number]             int NOT NULL,
    [Type]               uniqueidentifier NULL,
    [Project]            nvarchar(128) NULL,
    [EndTime]            datetime NOT NULL,
    [StartTme]           datetime NOT NULL,
    [LeadShift]          nvarchar(64) NULL,
    [Teacher]            nvarchar(64) NULL,
    [Creator]            nvarchar(32) NULL,
    [AddTime]            datetime NOT NULL,
    [UpdateTime]         datetime NULL,
    [UpdatePerson]       varchar(32) NULL,
    [DelSign]            int NOT NULL,
    [Code]               nvarchar(64) NULL,
    [QualificationsType] nvarchar(64) NULL
)
GO
