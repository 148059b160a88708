-- 费用申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Cost/CostInfo）
IF OBJECT_ID(N'dbo.tdTraMS_CostInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CostInfo] (
    [ID]            uniqueidentifier NOT NULL PRIMARY KEY,
    [ProjType]      nvarchar(32) NULL,
    [Company]       varchar(64) NULL,
    [CompanyName]   nvarchar(128) NULL,
    [RegistTime]    datetime NOT NULL,
    [Cost]          decimal(18,2) NULL,
    [PeopleType]    nvarchar(32) NULL,
    [ApplyUsername] varchar(32) NULL,
    [ApplyName]     nvarchar(32) NULL,
    [Content]       nvarchar(max) NULL,
    [AuditState]    int NULL,
    [Creator]       varchar(32) NULL,
    [AddTime]       datetime NOT NULL,
    [UpdateTime]    datetime NULL,
    [UpdatePerson]  varchar(32) NULL,
    [DelSign]       int NOT NULL,
    [Year]          int NOT NULL,
    [ViewFormId]    uniqueidentifier NOT NULL,
    [EditFormId]    uniqueidentifier NOT NULL,
    [ExtendData]    ntext NULL,
    [ProjName]      nvarchar(128) NULL,
    [ReceivePeople] nvarchar(256) NULL
)
GO
