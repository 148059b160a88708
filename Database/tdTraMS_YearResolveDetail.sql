-- 年度计划分解明细（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, YearResolve/YearResolveDetail）
IF OBJECT_ID(N'dbo.tdTraMS_YearResolveDetail', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_YearResolveDetail] (
    [ResolveDetailId]  uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanResolveId]    uniqueidentifier NOT NULL,
    [Creator]          varchar(32) NULL,
    [AddTime]          datetime NOT NULL,
    [UpdateTime]       datetime NULL,
    [UpdatePerson]     varchar(32) NULL,
    [DelSign]          int NOT NULL,
    [AuditState]       int NULL,
    [TrainObject]      nvarchar(128) NULL,
    [StartDate]        datetime NULL,
    [EndDate]          datetime NULL,
    [ClassManagerId]   varchar(32) NULL,
    [TrainTarger]      nvarchar(128) NULL,
    [HostUnitId]       nvarchar(64) NULL,
    [TrainName]        nvarchar(128) NULL,
    [ApplyId]          varchar(32) NULL,
    [AppyTel]          varchar(32) NULL,
    [PeriodNum]        int NULL,
    [ViewFormId]       uniqueidentifier NOT NULL,
    [EditFormId]       uniqueidentifier NOT NULL,
    [ExtendData]       xml NULL,
    [PlanNumber]       varchar(32) NULL
)
GO
