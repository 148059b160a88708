-- 人员正式照片（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.tdcom_PeoplePhoto', N'U') IS NULL
CREATE TABLE [dbo].[tdcom_PeoplePhoto] (
    [Username]  varchar(20) NOT NULL PRIMARY KEY,
    [Photo]     uniqueidentifier NULL
)
GO
