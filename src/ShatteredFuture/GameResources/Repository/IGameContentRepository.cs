/*
 * Lets callers fetch content by integer key and list every stored key.
 */
using System.Collections.Generic;

namespace ActionGame.GameResources.Repository
{
    public interface IGameContentRepository<T>
    {
        T GetContent(int key);
        IList<int> GetKeys();
    }
}
