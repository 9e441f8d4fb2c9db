/*
 * Marker interface with no members.
 */
namespace Com.ZenmeTro.Infrastructure.UnitOfWork
{
    public interface IUnitOfWork
    {
    }
}
