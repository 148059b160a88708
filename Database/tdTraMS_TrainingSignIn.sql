-- 方案签到（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, ImplementProcess/SignIn/TrainingSignIn）
IF OBJECT_ID(N'dbo.tdTraMS_TrainingSignIn', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainingSignIn] (
    [TrainingSignInId] uniqueidentifier NOT NULL PRIMARY KEY,
    [TrainingProgramId] uniqueidentifier NOT NULL,
    [SignInId] uniqueidentifier NOT NULL,
    [Creator] varchar(32) NULL,
    [AddTime] datetime NOT NULL,
    [UpdatePerson] varchar(32) NULL,
    [UpdateTime] datetime NULL,
    [DelSign] int NOT NULL
)
GO
