-- 外部教师（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, Teacher/Extemal）
IF OBJECT_ID(N'dbo.tdTraMS_Teacher_Extemal', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Teacher_Extemal] (
    [ExTeacherID]       uniqueidentifier NOT NULL PRIMARY KEY,
    [RealName]          nvarchar(50) NULL,
    [IDCard]            varchar(32) NULL,
    [Sex]               nvarchar(10) NULL,
    [Degree]            nvarchar(50) NULL,
    [JobTitle]          nvarchar(100) NULL,
    [Job]               nvarchar(100) NULL,
    [Strength]          nvarchar(500) NULL,
    [Qualification]     nvarchar(500) NULL,
    [CompanyName]       nvarchar(200) NULL,
    [ClassHourStandard] float NULL,
    [BankAccount]       varchar(64) NULL,
    [Telephone]         varchar(32) NULL,
    [FileName]          nvarchar(200) NULL,
    [YearInfo]          int NOT NULL,
    [MonthInfo]         int NOT NULL,
    [AuditState]        int NOT NULL DEFAULT 0,
    [FileID]            uniqueidentifier NULL,
    [ViewFormId]        uniqueidentifier NOT NULL,
    [EditFormId]        uniqueidentifier NOT NULL,
    [ExtendData]        xml NULL,
    [DeleteSign]        int NOT NULL DEFAULT 0,
    [Creator]           varchar(32) NULL,
    [CreateTime]        datetime NOT NULL,
    [UpdateUser]        varchar(32) NULL,
    [UpdateTime]        datetime NULL,
    [TeCompayId]        varchar(32) NULL
)
GO
