-- 定向分享：用户/机构（或数值 IP）是否在分享范围内，是为 1（TortaVia.NetTrmp.Common.SQLServerDAL, DirectShare/DirectShare.IsInShareExIP; TortaVia.NetTrmp.CustomerForm.SQLServerDAL UseInfo.Search）
-- 分享类型 DirectionalType：0 企业、5 当前所属企业（DirectShare_com，含下级机构 上级ID:序号），1 人员（DirectShare_User），
-- 2 公用，4 IP 段（DirectShare_IP），6 角色组（DirectShare_role → tdcom_RoleUser）；其他类型及不存在的分享为 0
DROP FUNCTION IF EXISTS [dbo].[IsInShareExIP]
GO
CREATE FUNCTION [dbo].[IsInShareExIP] (@ID uniqueidentifier, @Username varchar(20), @CompanyID varchar(100), @IP bigint)
RETURNS int
AS
BEGIN
    DECLARE @Type int
    SELECT @Type = [Type] FROM [dbo].[DirectShare] WHERE [ID] = @ID
    IF @Type = 2
        RETURN 1
    IF @Type IN (0, 5)
        RETURN CASE WHEN EXISTS (SELECT 1 FROM [dbo].[DirectShare_com] WHERE [ID] = @ID AND (@CompanyID = [Company] OR @CompanyID LIKE [Company] + ':%')) THEN 1 ELSE 0 END
    IF @Type = 1
        RETURN CASE WHEN EXISTS (SELECT 1 FROM [dbo].[DirectShare_User] WHERE [ID] = @ID AND [Username] = @Username) THEN 1 ELSE 0 END
    IF @Type = 6
        RETURN CASE WHEN EXISTS (SELECT 1 FROM [dbo].[tdcom_RoleUser] WHERE [Username] = @Username AND [RoleID] IN (SELECT [RoleID] FROM [dbo].[DirectShare_role] WHERE [ID] = @ID)) THEN 1 ELSE 0 END
    IF @Type = 4
        RETURN CASE WHEN EXISTS (SELECT 1 FROM [dbo].[DirectShare_IP] WHERE [ID] = @ID AND @IP BETWEEN [IP_nStart] AND [IP_nEnd]) THEN 1 ELSE 0 END
    RETURN 0
END
GO
