/*
 * Requires an entity to expose a readable and writable Id of type TId.
 */
namespace BO
{
    public interface IEntity<TId>
    {
        TId Id { get; set; }
    }
}
