-- 实施学员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Implement/Student）
IF OBJECT_ID(N'dbo.tdTraMS_Implement_Student', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Implement_Student] (
    [StudentId]      uniqueidentifier NOT NULL PRIMARY KEY,
    [ImpId]          uniqueidentifier NOT NULL,
    [PeriodId]       uniqueidentifier NOT NULL,
    [Username]       varchar(32) NOT NULL,
    [CompanyId]      varchar(32) NULL,
    [Job]            nvarchar(100) NULL,
    [IsAssess]       int NOT NULL DEFAULT 0,
    [Result]         int NOT NULL DEFAULT 0,
    [CountClassHour] decimal(18,2) NOT NULL DEFAULT 0,
    [Remark]         nvarchar(500) NULL,
    [DeleteSign]     int NOT NULL DEFAULT 0,
    [Creator]        varchar(32) NULL,
    [CreateTime]     datetime NOT NULL,
    [UpdateUser]     varchar(32) NULL,
    [UpdateTime]     datetime NULL
)
GO
