-- 取证类型（树）（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Certificate/Prediction/ZhCertificateType）
IF OBJECT_ID(N'dbo.tdTraMS_ZhCertificateType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_ZhCertificateType] (
    [ID]      uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]    nvarchar(64) NULL,
    [PID]     uniqueidentifier NULL,
    [DelSign] int NOT NULL
)
GO
