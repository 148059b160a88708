-- 外出培训方案人员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOutNew/TrainOuUserInfo）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOuUserInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOuUserInfo] (
    [TrainOutEmpInfoId] uniqueidentifier NOT NULL PRIMARY KEY,
    [ProgrammeId]       uniqueidentifier NOT NULL,
    [Username]          varchar(32) NULL,
    [CompanyId]         varchar(32) NULL,
    [JobTitle]          varchar(32) NULL,
    [Phone]             varchar(32) NULL,
    [Creator]           varchar(32) NULL,
    [AddTime]           datetime NOT NULL,
    [UpdatePerson]      varchar(32) NULL,
    [UpdateTime]        datetime NULL,
    [DelSign]           int NOT NULL,
    [ViewFormId]        uniqueidentifier NOT NULL,
    [EditFormId]        uniqueidentifier NOT NULL,
    [ExtendData]        varchar(max) NULL
)
GO
