-- 人员附加信息（积分、登录）（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.People_Add', N'U') IS NULL
CREATE TABLE [dbo].[People_Add] (
    [Username]       varchar(20) NOT NULL PRIMARY KEY,
    [Integral]       int NULL,
    [Integral_free]  int NULL,
    [LoginTimes]     int NULL,
    [LastTime]       datetime NULL,
    [CurrentTime]    datetime NULL
)
GO
