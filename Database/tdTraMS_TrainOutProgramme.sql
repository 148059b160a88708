-- 外出培训方案（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOutNew/TrainOutProgramme）
IF OBJECT_ID(N'dbo.tdTraMS_TrainOutProgramme', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_TrainOutProgramme] (
    [ProgrammeId]   uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanDetailId]  uniqueidentifier NOT NULL,
    [Company]       varchar(126) NULL,
    [PlanTime]      varchar(126) NULL,
    [PeopleCount]   int NULL,
    [Place]         varchar(256) NULL,
    [Content]       varchar(256) NULL,
    [CostBudgeting] decimal(18,2) NOT NULL,
    [AuditState]    int NOT NULL,
    [Creator]       varchar(32) NULL,
    [AddTime]       datetime NOT NULL,
    [UpdatePerson]  varchar(32) NULL,
    [UpdateTime]    datetime NULL,
    [DelSign]       int NOT NULL,
    [ViewFormId]    uniqueidentifier NOT NULL,
    [EditFormId]    uniqueidentifier NOT NULL,
    [ExtendData]    varchar(max) NULL
)
GO
