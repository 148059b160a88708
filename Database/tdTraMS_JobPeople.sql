-- 岗位需求的设备与人数（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, JobPeople）
IF OBJECT_ID(N'dbo.tdTraMS_JobPeople', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_JobPeople] (
    [ID]           uniqueidentifier NOT NULL PRIMARY KEY,
    [AppID]        uniqueidentifier NOT NULL,
    [EquipName]    nvarchar(64)     NULL,
    [Num]          int              NULL,
    [Content]      nvarchar(64)     NULL,
    [Company]      varchar(32)      NULL,
    [ProjectType]  nvarchar(64)     NULL
)
GO
