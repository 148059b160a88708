-- 人员积分（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Integral/IntegralPeople）
IF OBJECT_ID(N'dbo.tdTraMS_IntegralPeople', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_IntegralPeople] (
    [ID]                uniqueidentifier NOT NULL PRIMARY KEY,
    [UserName]          varchar(32) NOT NULL,
    [RealName]          nvarchar(32) NULL,
    [CompanyId]         varchar(32) NULL,
    [FirstCategoryId]   int NOT NULL,
    [SecondCategoryId]  int NOT NULL,
    [Score]             decimal(18, 2) NOT NULL,
    [ScoreYear]         int NOT NULL,
    [ScoreMonth]        int NOT NULL,
    [Remark]            nvarchar(512) NULL,
    [Creator]           varchar(32) NULL,
    [CreateTime]        datetime NULL,
    [UpdateTime]        datetime NULL,
    [UpdateUser]        varchar(32) NULL,
    [State]             int NULL,
    [DataSources]       nvarchar(64) NULL
)
GO
