-- 证书申请人员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Apply/CertApplyUser）
IF OBJECT_ID(N'dbo.tdTraMS_CertApplyUser', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_CertApplyUser] (
    [Id]          uniqueidentifier NOT NULL PRIMARY KEY,
    [WorkId]      uniqueidentifier NULL,
    [WorkTypeId]  uniqueidentifier NULL,
    [UserName]    nvarchar(32) NULL,
    [RealName]    nvarchar(32) NULL,
    [Creator]     nvarchar(32) NULL,
    [CreateTime]  datetime NULL,
    [UpdateUser]  nvarchar(32) NULL,
    [UpdateTime]  datetime NULL,
    [DeleteSign]  int NOT NULL DEFAULT 0
)
GO
