-- 年度计划明细的清除申请（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, PlanYear/PlanYearClear）
IF OBJECT_ID(N'dbo.tdTraMS_PlanYearClear', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_PlanYearClear] (
    [PlanYearClearId]   uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanYearDetailId]  uniqueidentifier NOT NULL,
    [Reason]            nvarchar(1024)   NULL,
    [AuditState]        int              NOT NULL,
    [Creator]           varchar(32)      NULL,
    [AddTime]           datetime         NOT NULL,
    [DelSign]           int              NOT NULL,
    [UpdateTime]        datetime         NULL,
    [UpdatePerson]      varchar(32)      NULL
)
GO
