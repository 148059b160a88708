-- 岗位（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_Position', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_Position] (
    [PositionId]    uniqueidentifier NOT NULL PRIMARY KEY,
    [PositionName]  nvarchar(64) NULL
)
GO
