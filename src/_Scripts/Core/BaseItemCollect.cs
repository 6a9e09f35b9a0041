/*
 * Base component whose CollectItem does nothing; subclasses override it per collected item type.
 */
using UnityEngine;

namespace GameScripts
{
    public class BaseItemCollect : MonoBehaviour
    {
        public virtual void CollectItem(CollectiblesItemType itemType)
        {
        }
    }
}
