-- 人员管理技能类别（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_PeopleManageSkill', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_PeopleManageSkill] (
    [ID]               int NOT NULL PRIMARY KEY,
    [PID]              int NULL,
    [TypeName]         nvarchar(32) NULL,
    [Flag]             int NULL,
    [ManageSkillType]  int NULL
)
GO
