-- 技能等级培训需求的人数（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, RequireSkillPeople）
IF OBJECT_ID(N'dbo.tdTraMS_RequireSkillPeople', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireSkillPeople] (
    [ID]        uniqueidentifier NOT NULL PRIMARY KEY,
    [SkillID]   uniqueidentifier NOT NULL,
    [Type]      nvarchar(32)     NULL,
    [Num]       int              NOT NULL,
    [OrderNum]  int              NOT NULL
)
GO
