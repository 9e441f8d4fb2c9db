/*
 * Declares an interface with no members, so it serves only as a type to reference or implement.
 */
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IAutoAssignTaskService
    {
    }
}
