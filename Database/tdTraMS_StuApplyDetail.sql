-- 报名人员明细（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, StuApplyDetail）
IF OBJECT_ID(N'dbo.tdTraMS_StuApplyDetail', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_StuApplyDetail] (
    [ID] uniqueidentifier NOT NULL PRIMARY KEY,
    [Company] varchar(32) NULL,
    [CompanyName] nvarchar(64) NULL,
    [Username] varchar(32) NULL,
    [IDCard] varchar(32) NULL,
    [Name] nvarchar(32) NULL,
    [ApplyID] uniqueidentifier NULL,
    [Creator] nvarchar(32) NULL,
    [AddTime] datetime NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NULL,
    [StuID] uniqueidentifier NULL
)
GO
