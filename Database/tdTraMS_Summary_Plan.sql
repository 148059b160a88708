-- 培训总结的计划（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainingSummary/Plan）
IF OBJECT_ID(N'dbo.tdTraMS_Summary_Plan', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_Summary_Plan] (
    [PlanId]          uniqueidentifier NOT NULL PRIMARY KEY,
    [PlanSourceType]  nvarchar(64)     NULL,
    [PlanTypeId]      uniqueidentifier NULL,
    [Remark]          nvarchar(512)    NULL,
    [YearInfo]        int              NOT NULL,
    [Creator]         nvarchar(64)     NULL,
    [AddTime]         datetime         NOT NULL,
    [UpdatePerson]    nvarchar(64)     NULL,
    [UpdateTime]      datetime         NULL,
    [DelSign]         int              NOT NULL,
    [ViewFormId]      uniqueidentifier NOT NULL,
    [EditFormId]      uniqueidentifier NOT NULL,
    [ExtendData]      xml              NULL
)
GO
