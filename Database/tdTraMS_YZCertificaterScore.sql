-- 取证档案-证书扣分 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, YZCertificate/YZCertificaterScore)
IF OBJECT_ID(N'dbo.tdTraMS_YZCertificaterScore', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_YZCertificaterScore] (
    [ID]                     uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplyId]                uniqueidentifier NULL,
    [ModuleName]             nvarchar(max) NULL,
    [Score]                  decimal(18, 2) NULL,
    [NumModule]              int NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
