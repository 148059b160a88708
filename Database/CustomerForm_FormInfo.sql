-- 自定义表单（主库，TortaVia.NetTrmp.CustomerForm.SQLServerDAL.FormInfo；State -1 为已删除）
IF OBJECT_ID(N'dbo.CustomerForm_FormInfo', N'U') IS NULL
CREATE TABLE [dbo].[CustomerForm_FormInfo] (
    [FormId]     uniqueidentifier NOT NULL PRIMARY KEY,
    [Name]       nvarchar(64) NULL,
    [Content]    nvarchar(max) NULL,
    [State]      int NOT NULL DEFAULT 0,
    [Remark]     nvarchar(255) NULL,
    [Creater]    nvarchar(64) NULL,
    [CreatTime]  datetime NOT NULL
)
GO
