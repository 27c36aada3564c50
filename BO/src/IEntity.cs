/*
 * Contract for an entity exposing a settable identifier of type TId.
 */
namespace BO
{
    public interface IEntity<TId>
    {
        TId Id { get; set; }
    }
}
