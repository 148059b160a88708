-- 月月练兵装置（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, MonthlyTraining/TrainingDevice）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingDevice', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingDevice] (
    [DeviceId]     uniqueidentifier NOT NULL PRIMARY KEY,
    [DeviceName]   nvarchar(64) NULL,
    [Company]      varchar(32) NULL,
    [CompanyName]  nvarchar(64) NULL,
    [IsTurnOn]     int NOT NULL,
    [YearInfo]     int NOT NULL,
    [Creator]      varchar(32) NULL,
    [AddTime]      datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime]   datetime NULL,
    [DelSign]      int NOT NULL
)
GO
