/*
 * Shared types: a generic attach contract, a parameterless delegate and config value kinds.
 */
using UnityEngine;

namespace Dalvavex
{
    public interface IAttachable<T>
    {
        void Attach(T givenController);
    }
    
    public delegate void DelegateType();

    // config
    public enum ConfigEntityType
    {
        Bool = 0,
        Float = 1
    }
}
