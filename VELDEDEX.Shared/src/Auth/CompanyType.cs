/*
 * Two company kinds, 0 and 1; an unset value means OwnerCompany.
 */
namespace VELDEDEX.Shared.Auth;

public enum CompanyType
{
    OwnerCompany,
    ClientCompany
}
