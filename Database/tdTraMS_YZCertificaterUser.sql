-- 证书类型的人员 (TortaVia.NetTrmp.TrainPlan.SQLServerDAL, YZCertificate/YZCertificaterUser)
IF OBJECT_ID(N'dbo.tdTraMS_YZCertificaterUser', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_YZCertificaterUser] (
    [ID]                     uniqueidentifier NOT NULL PRIMARY KEY,
    [TypeId]                 uniqueidentifier NULL,
    [Username]               varchar(256) NULL,
    [DeleteSign]             int NULL,
    [Creator]                varchar(256) NULL,
    [CreateTime]             datetime NULL,
    [UpdateUser]             varchar(256) NULL,
    [UpdateTime]             datetime NULL
)
GO
