-- 外出培训转化（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/TrainOutConversion）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutConversion', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutConversion] (
    [ConversionId] uniqueidentifier NOT NULL PRIMARY KEY,
    [Sketch] nvarchar(max) NULL,
    [AuditState] int NULL,
    [Creator] varchar(max) NULL,
    [AddTime] datetime NULL,
    [UpdatePerson] varchar(max) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NULL,
    [TrainOutEmpInfoId] uniqueidentifier NULL,
    [TrainOutResultId] uniqueidentifier NULL,
    [Qualitative] int NULL,
    [Evaluation] int NULL
)
GO
