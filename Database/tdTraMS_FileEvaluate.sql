-- 文档评价（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, FileEvaluate/FileEvaluate）
IF OBJECT_ID(N'dbo.tdTraMS_FileEvaluate', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_FileEvaluate] (
    [Id]            uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]          nvarchar(128) NULL,
    [FileType]      int NOT NULL,
    [Evaluator]     varchar(32) NULL,
    [Payee]         varchar(32) NULL,
    [Cost]          decimal(18, 2) NOT NULL,
    [Evaluate]      nvarchar(512) NULL,
    [Creator]       varchar(32) NULL,
    [AddTime]       datetime NOT NULL,
    [UpdatePerson]  varchar(32) NULL,
    [UpdateTime]    datetime NULL,
    [DelSign]       int NOT NULL,
    [Year]          int NOT NULL
)
GO
