-- 删除人员时 People_Add 的备份（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.PeopleAddBackup', N'U') IS NULL
CREATE TABLE [dbo].[PeopleAddBackup] (
    [Username]       varchar(20) NOT NULL,
    [Integral]       int NULL,
    [Integral_free]  int NULL,
    [LoginTimes]     int NULL,
    [LastTime]       datetime NULL,
    [CurrentTime]    datetime NULL
)
GO
