-- 用户名与 4.0 平台用户ID的对应（TortaVia.NetTrmp.Common.BLL）
IF OBJECT_ID(N'dbo.UserIdRelation', N'U') IS NULL
CREATE TABLE [dbo].[UserIdRelation] (
    [Username]  varchar(20) NOT NULL PRIMARY KEY,
    [UserId]    int NOT NULL,
    [DelSign]   int NOT NULL DEFAULT 0
)
GO
