/*
 * Builds one component pool per resource of a prefab pack, keyed by the resource id. The list is
 * passed by ref, so a null list is created, sized to the resource count, and handed back to the
 * caller.
 */
using UnityEngine;

namespace UnityCustom.Pools
{
    public static class PoolUtils
    {
        public static void FillFxPoolList<T>(ref TPoolableCptPoolList<T> poolsToFill, GameobjectResourcePack prefabPack)
            where T : PoolableMonobehaviour
        {
            int resourcesCount = prefabPack.GetResourcesCnt();
            if(poolsToFill == null)
            {
                poolsToFill = new TPoolableCptPoolList<T>(resourcesCount);
            }

            for (int i = 0; i < resourcesCount; i++)
            {
                int poolSize;
                int fillCount;

                GameObject prefab = prefabPack.GetResourceByIdx(i, out poolSize, out fillCount);
                // Resources with a fill count of zero get no pool.
                if(fillCount != 0)
                {
                    poolsToFill.TryCreatePool(prefabPack.GetResourceID(i), fillCount, prefab, poolSize);
                }
            }
        }
    }
}
