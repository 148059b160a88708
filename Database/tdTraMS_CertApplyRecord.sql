-- 证书申请记录（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apply/CertApplyRecord）
IF OBJECT_ID(N'dbo.tdTraMS_CertApplyRecord', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CertApplyRecord] (
    [Id]          uniqueidentifier NOT NULL PRIMARY KEY,
    [WorkId]      uniqueidentifier NULL,
    [WorkTypeId]  uniqueidentifier NULL,
    [ProjId]      uniqueidentifier NULL,
    [UserName]    nvarchar(32) NULL,
    [RealName]    nvarchar(32) NULL,
    [State]       int NULL,
    [Creator]     nvarchar(32) NULL,
    [CreateTime]  datetime NULL,
    [UpdateUser]  nvarchar(32) NULL,
    [UpdateTime]  datetime NULL,
    [DeleteSign]  int NOT NULL DEFAULT 0
)
GO
