/*
 * Role name constants; login gives User to every authenticated employee.
 */
namespace Dalririo.Ponto.Mobile.Domain.Enumerators
{
    public sealed class DalririoRoles
    {
        public const string Admin = nameof(Admin);
        public const string User = nameof(User);
    }
}
