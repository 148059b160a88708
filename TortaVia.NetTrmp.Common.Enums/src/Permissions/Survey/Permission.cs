/*
 * Survey permission codes, where SurveySearchDetail sits at 50109, apart from 107 and 108.
 */
namespace TortaVia.NetTrmp.Common.Enums.Permissions.Survey
{
    public enum Permission
    {
        SurveyManage=107,
        SurveySearch=108,
        SurveySearchDetail=50109
    }
}
