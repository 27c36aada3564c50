using SDKGartaFen.Entities;

namespace SDKGartaFen
{
    using System;

    /// <summary>
    /// 
    /// Base class for any entity in the system
    /// 
    /// </summary>
    /// <typeparam name="T">Type of the class that is inheriting</typeparam>
    /// <typeparam name="TId">Type of the Id</typeparam>
    [Serializable]
    public abstract class AbstractEntity<T, TId> where T : class
    {
    }
}
