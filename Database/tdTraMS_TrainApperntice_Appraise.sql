-- 导师带徒：总评（师傅评语、单位评价）（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apprentice/Appraise）
IF OBJECT_ID(N'dbo.tdTraMS_TrainApperntice_Appraise', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainApperntice_Appraise] (
    [AppraiseID] uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplicationID] uniqueidentifier NULL,
    [MasterAppraise] nvarchar(max) NULL,
    [MasterAppraiseScore] decimal(18,2) NULL,
    [CompanyrAppraise] nvarchar(max) NULL,
    [CompanyrAppraiseScore] decimal(18,2) NULL,
    [AuditState] int NOT NULL,
    [IFQualified] int NOT NULL,
    [Remark] nvarchar(256) NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdateTime] datetime NULL,
    [UpdatePerson] varchar(32) NULL,
    [DelSign] int NOT NULL,
    [TutorFees] decimal(18,2) NULL
)
GO
