/*
 * IUnitOfWork implementation with no state or behaviour.
 */
namespace Com.ZenmeTro.Infrastructure.UnitOfWork
{
    public class SqlUnitOfWork : IUnitOfWork
    {
    }
}
