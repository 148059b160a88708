-- 人员的管理范围与申请范围（机构ID）（TortaVia.NetTrmp.Common.BLL.Permission）
IF OBJECT_ID(N'dbo.PeopleRange', N'U') IS NULL
CREATE TABLE [dbo].[PeopleRange] (
    [ID]          int NOT NULL PRIMARY KEY,
    [Username]    varchar(20) NULL,
    [CompanyID]   varchar(128) NULL,
    [ApplyRange]  varchar(128) NULL,
    [Flag]        int NOT NULL DEFAULT 1
)
GO
