-- 外出培训人员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOutEmpInfo）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutEmpInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutEmpInfo] (
    [TrainOutEmpInfoId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainOutId] uniqueidentifier NULL,
    [Username] varchar(32) NULL,
    [CompanyId] varchar(32) NULL,
    [JobTitle] varchar(32) NULL,
    [Phone] varchar(32) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NULL,
    [PersonnelStatus] int NULL,
    [ViewFormId] uniqueidentifier NULL,
    [EditFormId] uniqueidentifier NULL,
    [ExtendData] xml NULL
)
GO
