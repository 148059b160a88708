-- tdTraMS_CerficateSpecialWorkType（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, GQCertificate/CerficateSpecialWorkType；列取自其 SQL 与参数，及模型读取的列）
IF OBJECT_ID(N'dbo.tdTraMS_CerficateSpecialWorkType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CerficateSpecialWorkType] (
    [ID]                   uniqueidentifier NOT NULL PRIMARY KEY,
    [OperationID]          uniqueidentifier NULL,
    [Name]                 nvarchar(64) NULL,
    [Category]             nvarchar(64) NULL,
    [OrderNum]             int NULL,
    [Remark]               nvarchar(256) NULL
)
GO
