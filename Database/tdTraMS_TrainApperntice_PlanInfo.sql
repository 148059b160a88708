-- 导师带徒：培养计划阶段（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/PlanInfo）
IF OBJECT_ID(N'dbo.tdTraMS_TrainApperntice_PlanInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainApperntice_PlanInfo] (
    [ID] uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationID] uniqueidentifier NOT NULL,
    [Number] int NOT NULL,
    [TimeStart] datetime NOT NULL,
    [TimeEnd] datetime NOT NULL,
    [Content] nvarchar(max) NULL,
    [Standard] nvarchar(max) NULL,
    [Examining] nvarchar(max) NULL,
    [ExaminingScore] decimal(18,2) NULL,
    [IFQualified] int NULL,
    [MasterAppraise] nvarchar(max) NULL,
    [MasterAppraiseScore] decimal(18,2) NULL,
    [AppernticeAppraise] nvarchar(max) NULL,
    [AppernticeAppraiseScore] decimal(18,2) NULL,
    [AppernticeingScore] nvarchar(64) NULL,
    [Remark] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NOT NULL,
    [MasterSubmitNum] int NULL,
    [MasterIsSubmit] int NULL,
    [ApprenticeSubmitNum] int NULL,
    [ApprenticeIsSubmit] int NULL,
    [MasterID] varchar(32) NULL
)
GO
