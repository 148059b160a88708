-- 岗位人员（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_PositionPeopleRelation', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_PositionPeopleRelation] (
    [PositionId]  uniqueidentifier NOT NULL,
    [Username]    varchar(20) NOT NULL
)
GO
