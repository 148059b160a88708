-- 外送培训学员（TortaVia.NetTrmp.TrainPlan.SQLServerDAL, TrainOut/Studentinfo）
IF OBJECT_ID(N'dbo.tdTraMS_StudentInfo', N'U') IS NULL
CREATE TABLE [dbo].[tdTraMS_StudentInfo] (
    [ID]           uniqueidentifier NOT NULL PRIMARY KEY,
    [HRCode]       varchar(64) NULL,
    [Name]         nvarchar(100) NULL,
    [Gender]       nvarchar(10) NULL,
    [WorkPosition] nvarchar(100) NULL,
    [SkillLevel]   nvarchar(50) NULL,
    [isContract]   int NOT NULL,
    [ServiceYear]  int NULL,
    [ApplyId]      varchar(64) NULL,
    [TrainOutId]   uniqueidentifier NOT NULL,
    [DelSign]      int NOT NULL,
    [AddTime]      datetime NOT NULL,
    [UpdateTime]   datetime NULL
)
GO
