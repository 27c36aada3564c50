/*
 * Generic abstract base for entities; it holds no state and only requires T to be a reference
 * type.
 */
using System;

namespace BO
{
    [Serializable]
    public abstract class AbstractEntity<T, TId> where T : class
    {
        protected AbstractEntity()
        {

        }
    }
}
