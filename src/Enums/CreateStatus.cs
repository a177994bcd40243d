/*
 * Declares a status enumeration whose only member, Success, has the value 1.
 */
namespace BRARORIA.SPL.Enums
{
    public enum CreateStatus
    {
        Success = 1,
    }
}
