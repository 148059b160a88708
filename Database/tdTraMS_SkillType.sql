-- 技能等级（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, SkillType）
IF OBJECT_ID(N'dbo.tdTraMS_SkillType', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_SkillType] (
    [ID]       int          NOT NULL PRIMARY KEY,
    [Name]     nvarchar(64) NULL,
    [DelSign]  int          NOT NULL
)
GO
