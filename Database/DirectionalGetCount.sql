-- 定向分享的授权人数，与 DirectShare.GetDirectSharePeople 所列人员相同（TortaVia.NetTrmp.Common.SQLServerDAL, DirectShare/DirectShare.GetUserCount）
-- 分享类型 DirectionalType：2 公用为全部人员，0 企业、5 当前所属企业按 DirectShare_com（含下级机构），1 人员按 DirectShare_User，
-- 6 角色组按 DirectShare_role → tdcom_RoleUser；其他类型为 0
DROP FUNCTION IF EXISTS [dbo].[DirectionalGetCount]
GO
CREATE FUNCTION [dbo].[DirectionalGetCount] (@DirectionID uniqueidentifier)
RETURNS int
AS
BEGIN
    DECLARE @Type int
    SELECT @Type = [Type] FROM [dbo].[DirectShare] WHERE [ID] = @DirectionID
    IF @Type = 2
        RETURN (SELECT COUNT(*) FROM [dbo].[People])
    IF @Type IN (0, 5)
        RETURN (SELECT COUNT(*) FROM [dbo].[People] WHERE EXISTS (SELECT 1 FROM [dbo].[DirectShare_com] WHERE [DirectShare_com].[ID] = @DirectionID AND ([People].[Company] = [DirectShare_com].[Company] OR [People].[Company] LIKE [DirectShare_com].[Company] + ':%')))
    IF @Type = 1
        RETURN (SELECT COUNT(*) FROM [dbo].[People] WHERE [Username] IN (SELECT [Username] FROM [dbo].[DirectShare_User] WHERE [ID] = @DirectionID))
    IF @Type = 6
        RETURN (SELECT COUNT(*) FROM [dbo].[People] WHERE [Username] IN (SELECT [Username] FROM [dbo].[tdcom_RoleUser] WHERE [RoleID] IN (SELECT [RoleID] FROM [dbo].[DirectShare_role] WHERE [ID] = @DirectionID)))
    RETURN 0
END
GO
