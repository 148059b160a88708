-- 删除人员时的备份（TortaVia.NetTrmp.Common.SQLServerDAL）
IF OBJECT_ID(N'dbo.PeopleBackup', N'U') IS NULL
CREATE TABLE [dbo].[PeopleBackup] (
    [Username]          varchar(20) NOT NULL,
    [Name]              nvarchar(16) NULL,
    [Password]          varchar(16) NULL,
    [IDCard]            varchar(32) NULL,
    [Audited]           char(1) NULL,
    [Company]           varchar(128) NULL,
    [WorkNo]            varchar(32) NULL,
    [WorkType]          nvarchar(32) NULL,
    [Department]        nvarchar(64) NULL,
    [Job]               nvarchar(32) NULL,
    [Email]             varchar(64) NULL,
    [Telephone]         varchar(32) NULL,
    [Degree]            nvarchar(8) NULL,
    [sex]               nvarchar(2) NULL,
    [JoinTime]          datetime NULL,
    [BornTime]          datetime NULL,
    [RegTime]           datetime NULL,
    [Info]              nvarchar(512) NULL,
    [Nation]            nvarchar(16) NULL,
    [TrainManageType]   int NULL,
    [TrainSkillType]    int NULL,
    [JobRank]           nvarchar(32) NULL,
    [PositionRank]      nvarchar(32) NULL,
    [PositionLevel]     nvarchar(32) NULL,
    [PositionSequence]  nvarchar(32) NULL,
    [SubGroup]          nvarchar(32) NULL,
    [CompanyAttribute]  int NULL,
    [LaborCategory]     int NULL,
    [Photo]             uniqueidentifier NULL
)
GO
