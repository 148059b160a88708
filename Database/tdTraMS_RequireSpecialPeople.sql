-- 特种作业培训需求人数（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, RequireSpecialPeople）
IF OBJECT_ID(N'dbo.tdTraMS_RequireSpecialPeople', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_RequireSpecialPeople] (
    [ID]           uniqueidentifier NOT NULL PRIMARY KEY,
    [ApplD]        uniqueidentifier NOT NULL,
    [OperationID]  uniqueidentifier NOT NULL,
    [ProjectID]    uniqueidentifier NOT NULL,
    [AddDate]      datetime         NULL,
    [DelSign]      int              NOT NULL,
    [Creator]      varchar(32)      NULL,
    [Category]     nvarchar(32)     NULL,
    [Num]          int              NOT NULL
)
GO
