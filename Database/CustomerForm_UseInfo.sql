-- 表单使用规则：目标（TargetName）在共享范围（DirectShareId）内用哪张编辑/查看表单（主库，TortaVia.NetTrmp.CustomerForm.SQLServerDAL.UseInfo；DelSign 1 为已删除）
IF OBJECT_ID(N'dbo.CustomerForm_UseInfo', N'U') IS NULL
CREATE TABLE [dbo].[CustomerForm_UseInfo] (
    [UseId]          uniqueidentifier NOT NULL PRIMARY KEY,
    [DirectShareId]  uniqueidentifier NOT NULL,
    [Priority]       int NOT NULL DEFAULT 0,
    [TargetName]     nvarchar(128) NULL,
    [EditFormId]     uniqueidentifier NOT NULL,
    [ViewFormId]     uniqueidentifier NOT NULL,
    [Remark]         nvarchar(255) NULL,
    [CreatId]        nvarchar(64) NULL,
    [CreatTime]      datetime NOT NULL,
    [DelSign]        int NOT NULL DEFAULT 0
)
GO
