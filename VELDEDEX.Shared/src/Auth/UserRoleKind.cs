/*
 * Four role kinds numbered 0 to 3 in declaration order, with OwnerCompany as 0.
 */
namespace VELDEDEX.Shared.Auth;

public enum UserRoleKind
{
    OwnerCompany,
    ClientCompany,
    ClientAdmin,
    ClientEmployee
}
