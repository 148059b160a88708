-- 管理技能类型（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_ManageSkillType', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_ManageSkillType] (
    [MSId]            uniqueidentifier NOT NULL PRIMARY KEY,
    [MSText]          nvarchar(128) NULL,
    [ParentMSId]      uniqueidentifier NULL,
    [CountReference]  int NULL,
    [OrderIndex]      int NULL,
    [QueryId]         varchar(32) NULL,
    [CreateTime]      datetime NULL,
    [UpdateTime]      datetime NULL,
    [Creator]         varchar(32) NULL,
    [DeleteSign]      int NOT NULL DEFAULT 0
)
GO
