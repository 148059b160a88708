-- 月月练兵主表（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, MonthlyTraining/MonthlyTraining）
IF OBJECT_ID(N'dbo.tdTraMS_MonthlyTraining', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_MonthlyTraining] (
    [MonthlyTrainingId] uniqueidentifier NOT NULL PRIMARY KEY,
    [DeviceId]          uniqueidentifier NOT NULL,
    [DeviceName]        nvarchar(200) NULL,
    [PrincipalId]       varchar(32) NULL,
    [PrincipalName]     nvarchar(100) NULL,
    [Company]           varchar(100) NULL,
    [CompanyName]       nvarchar(200) NULL,
    [YearInfo]          int NOT NULL,
    [MonthInfo]         int NOT NULL,
    [Creator]           varchar(32) NULL,
    [AddTime]           datetime NOT NULL,
    [UpdatePerson]      varchar(32) NULL,
    [UpdateTime]        datetime NULL,
    [DelSign]           int NOT NULL
)
GO
